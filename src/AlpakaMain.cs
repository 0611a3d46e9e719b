/*
 * Drives the player's alpaka: it takes food targets, walks to them, swings at standing food, mixes
 * with downed food, and plays the timed level-up sequences. Attack and Mix are the entry points.
 * After their state checks, SetAttackFood either makes the food current_food or appends it to the
 * next_food queue. OnAttack and OnMix step toward target and, within 1 unit, start the DoDamage or
 * DoMix coroutine. Those coroutines pop the queue with SetNextAttackFood and call ChangeTarget
 * once nothing is left. LevelUp and LastLevelUp keep state at LEVEL_UP, which Attack and Mix
 * reject, for as long as their sequences run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlpakaMain : Alpaka {

    public bool main = false;
    /// <summary>
    /// The food being walked to. Null means there is no target, and SetNextAttackFood refills it
    /// from next_food[0].
    /// </summary>
    public Alpaka current_food = null;
    public SpriteRenderer back = null;
    public AlpakaAnother another = null;
    public AlpakaEnemy enemy = null;

    /// <summary>
    /// Queue of waiting foods, packed from index 0, where the first null ends the queue. When all
    /// ten slots are filled, SetAttackFood stores no further food.
    /// </summary>
    public Alpaka[] next_food = new Alpaka[10];

	/// <summary>
	/// Each pose change sets se's local transform from the matching *_walk, *_attack_* or *_mix
	/// array and gives alpaka_se the matching effect sprite.
	/// </summary>
	public GameObject se;
    public Vector3 scale_damage;
    public Vector3 pos_damage;
    public Vector3 rotate_damage;
    
    public SpriteRenderer alpaka_se;
    
    /// <summary>
    /// Each array is indexed by Textures.GetSeIndex(level), so that index must stay below the array
    /// length of 20.
    /// </summary>
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] scale_walk = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] pos_walk = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] rotate_walk = new Vector3[20];

    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] scale_attack_1 = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] pos_attack_1 = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] rotate_attack_1 = new Vector3[20];

    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] scale_attack_2 = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] pos_attack_2 = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] rotate_attack_2 = new Vector3[20];

    
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] scale_mix = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] pos_mix = new Vector3[20];
    [NamedArray(NamedArrayAttribute.Type.Level2Rare)] public Vector3[] rotate_mix = new Vector3[20];


    /// <summary>
    /// level and food_id are assigned before base.Run is called, so base.Run runs with these
    /// values.
    /// </summary>
    public override void Run() {
        this.level = Data.level;
        this.food_id = FOOD_ID_MAIN;
        base.Run();

        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2;

        alpaka_se.sprite = Textures.alpaka_se_none;
    }

    // Update is called once per frame
    public override void Update () {
        // For type 1 at level 7, base.Update is skipped, and the alpaka is held in the first stay
        // pose with its z recomputed every frame.
        if (Data.alpaka_type == 1 && level == 7) {
            sr.sprite = Textures.alpaka_stay_1;
            state = STATE.STAY;
            ChangeScale(SCALE.STAY, Data.rare, false);

            float z = GetZ();
            transform.position = new Vector3(this.transform.position.x, this.transform.position.y, z);
        } else {
            base.Update();
        }
    }

    bool swinging = false;

    IEnumerator DoDamage () { 
        // Skips the hit while a swing is under way (until its Damage call), so repeated calls
        // during the swing cannot deal damage twice.
        if (!swinging) {
            swinging = true;
            // f is captured before the first yield, which runs inside OnAttack's StartCoroutine
            // call. The hit therefore lands on this food even after OnAttack's SetNextAttackFood
            // has moved current_food on to the next one.
            Alpaka f = current_food;
            
            // For type 0 at level 6, the sprite is hidden for 0.05 s before the swing, giving a
            // flicker.
            if (Data.alpaka_type == 0 && level == 6 ) {
                sr.sprite = Textures.alpaka_attack_1;
                sr.enabled = false;
                yield return new WaitForSeconds(0.05f);
                sr.enabled = true;
            }
            
            if (Textures.alpaka_attack_1 != null) {
                sr.sprite = Textures.alpaka_attack_1;
                ChangeScale(SCALE.ATTACK, Data.rare, false);
                
                alpaka_se.sprite = Textures.alpaka_attack_1_se;
                se.transform.localScale = scale_attack_1[Textures.GetSeIndex(level)];
                se.transform.localPosition = pos_attack_1[Textures.GetSeIndex(level)];
                se.transform.localEulerAngles = rotate_attack_1[Textures.GetSeIndex(level)];
            }
            // The second frame is shown only if the state is still ATTACK at this point. It faces
            // target, which by now may already be the next queued food.
            if (Textures.alpaka_attack_2 != null && state == STATE.ATTACK) {
                yield return new WaitForSeconds ( 0.15f );
                ChangeScale(SCALE.ATTACK, Data.rare, false);

                sr.sprite = Textures.alpaka_attack_2;
                alpaka_se.sprite = Textures.alpaka_attack_2_se;
                se.transform.localScale = scale_attack_2[Textures.GetSeIndex(level)];
                se.transform.localPosition = pos_attack_2[Textures.GetSeIndex(level)];
                se.transform.localEulerAngles = rotate_attack_2[Textures.GetSeIndex(level)];
                ChangeDir(target);
            }
            // Damage is applied only after the swing frames. swinging is cleared at once, so
            // OnAttack may start the next swing during the 1 s wait that follows.
            am.game_main.PlayAttack();
            f.Damage ();
            swinging = false;
            
            yield return new WaitForSeconds ( 1.0f );
            
            if (current_food == null) {
                StartCoroutine(ChangeTarget(true));
            }
        }
    }
    /// <summary>
    /// A food that has left DOWN is dropped: the queue advances, and if it is empty, a new target
    /// is chosen unless a level-up is running. The sprite check skips a second mix while the mix
    /// pose is already showing.
    /// </summary>
    IEnumerator DoMix (Alpaka food) {

        if (food.state != STATE.DOWN) {
            Debug.Log("ALPACA: FOOD not DOWN");
            SetNextAttackFood();
            
            if (current_food == null) {
                Debug.Log("ALPACA: current_food = null");
                if (state != STATE.LEVEL_UP) {
                    StartCoroutine(ChangeTarget(true));
                }
            }
            yield return new WaitForSeconds ( 0 );

        } else if (sr.sprite != Textures.alpaka_mix) {
            sr.sprite = Textures.alpaka_mix;
            alpaka_se.sprite = Textures.alpaka_mix_se;
            se.transform.localScale = scale_mix[Textures.GetSeIndex(level)];
            se.transform.localPosition = pos_mix[Textures.GetSeIndex(level)];
            se.transform.localEulerAngles = rotate_mix[Textures.GetSeIndex(level)];

            food.Stop();
            food.state = STATE.MIX;

            ChangeScale(SCALE.MIX, Data.rare, false);
            // Example: a food at (2, 1, 0) with negative x scale puts the alpaka at (1.3, 1, 0).
            // After ChangeDir, it moves up 0.6 and 0.5 toward negative z, ending at (1.3, 1.6,
            // -0.5).
            this.transform.position = food.transform.position;

            if (food.transform.localScale.x < 0) {
                this.transform.position = new Vector3(this.transform.position.x - 0.7f, this.transform.position.y, this.transform.position.z);
            } else {
                this.transform.position = new Vector3(this.transform.position.x + 0.7f, this.transform.position.y, this.transform.position.z);
            }

            ChangeDir(food.transform.position);

            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.6f, this.transform.position.z - 0.5f);
            am.game_main.PlayMix();
            
            // Below level 6, a mix gives experience, and UpdateExp's result says whether a
            // level-up follows. At level 6, it instead raises power, calls ShowVideoReward and
            // moves the power gauge if one exists.
            bool levelup = false;
            if (level != 6) {
                levelup = am.UpdateExp(false);
            } else {
                Data.PowerUp();
                am.ShowVideoReward();
                if (GuiResources.power_gauge != null) {
                    GuiResources.power_gauge.SetNextValue(Data.power, false);
                }
            }
            
            yield return new WaitForSeconds ( 1.0f );
            
            sr.sprite = Textures.alpaka_walk_1;
            alpaka_se.sprite = Textures.alpaka_se_none;
            // levelup is passed on here, so the walk scale knows a level-up was triggered by this
            // mix.
            ChangeScale(SCALE.WALK, Data.rare, levelup);
            

            SetNextAttackFood();

            // While a level-up runs, this waits for LevelUp, which itself resumes with MIX or
            // ChangeTarget at its end.
            if (current_food == null && state != STATE.LEVEL_UP) {
                StartCoroutine(ChangeTarget(true));
            }
            
            // The charge is applied only after the 1 s mix pose and the queue update, using the
            // mixed food's id.
            am.Charge(food.food_id, AlpakaManager.CHARGE_MAX);
        }
    }

    public override void OnAttack () {
        // The step is 20 units per second. With deltaTime 0.05, a food 3 units away is 2 units
        // away after one call.
        transform.position = Vector3.MoveTowards(this.transform.position, this.target, 20f * Time.deltaTime);
        // Position and target share the same z, so the distance below is measured in x and y only.
        float z = GetZ();
        transform.position = new Vector3(this.transform.position.x, this.transform.position.y, z);
        target = new Vector3(this.target.x, this.target.y, z);
        
        float x = Vector3.Distance(this.transform.position, this.target);
        
        // Within 1 unit the hit starts and the queue advances at once; the DAMAGE check stops a
        // second hit on food that is already reacting, and a swing under way makes it wait.
        if (x < 1f) {
            // The hit begins within 1 unit.
            if (current_food != null && current_food.state != STATE.DAMAGE && !swinging) {
                StartCoroutine(DoDamage());
                SetNextAttackFood();
            }
        } else {
            // Until then the walk sprite, walk effect and walk scale are applied on each call,
            // with the alpaka facing target.
            sr.sprite = GetWalkTexture();
            alpaka_se.sprite = Textures.alpaka_walk_se;
            se.transform.localScale = scale_walk[Textures.GetSeIndex(level)];
            se.transform.localPosition = pos_walk[Textures.GetSeIndex(level)];
            se.transform.localEulerAngles = rotate_walk[Textures.GetSeIndex(level)];
            ChangeScale(SCALE.WALK, Data.rare, false);
            ChangeDir(target);
        }
    }
    /// <summary>
    /// Same approach as OnAttack, without the walk visuals. DoMix starts only once the food is not
    /// yet in MIX, and DoMix sets MIX on the food immediately.
    /// </summary>
    public override void OnMix () {
        this.transform.position = Vector3.MoveTowards(this.transform.position, this.target, 20f * Time.deltaTime);
        
        float z = GetZ();
        transform.position = new Vector3(this.transform.position.x, this.transform.position.y, z);
        target = new Vector3(this.target.x, this.target.y, z);
        
        float x = Vector3.Distance(this.transform.position, this.target);

        if (x < 1f) {
            if (current_food != null && current_food.state != STATE.MIX) {
                StartCoroutine(DoMix(current_food));
            }
        }

    }

    public override void OnStay () {
        base.OnStay();
        // No effect sprite is shown while standing.
        alpaka_se.sprite = Textures.alpaka_se_none;
    }

    public override void OnMove () {
        base.OnMove();
        // The walk effect is applied after base.OnMove.
        alpaka_se.sprite = Textures.alpaka_walk_se;
        se.transform.localScale = scale_walk[Textures.GetSeIndex(level)];
        se.transform.localPosition = pos_walk[Textures.GetSeIndex(level)];
        se.transform.localEulerAngles = rotate_walk[Textures.GetSeIndex(level)];
    }

    
    
    public override void OnDamage () {
        // The knockback moves at 2.5 units per second toward the point set by Damage. The 0.8 by
        // 0.2 offset is about 0.82 units, so it takes roughly 0.33 s. A new target is then chosen
        // once the position equals it exactly.
        transform.position = Vector3.MoveTowards(transform.position, target, 5f * Time.deltaTime * 0.5f);
        if (transform.position == target) {
            StartCoroutine(ChangeTarget(true));
        }
    }
    
    public bool Attack (Alpaka food) {
        // This accepts only a food that is neither reacting nor down, and only while the alpaka is
        // neither levelling up nor mixing. A food already queued is refused, but current_food
        // itself passes and is re-aimed. Returns whether the food was accepted.
        if (food.state != STATE.DAMAGE && state != STATE.LEVEL_UP && food.state != STATE.DOWN && state != STATE.MIX && CheckAttackFood(food)) {
            SetAttackFood(food);
            state = STATE.ATTACK;
            return true;
        }
        return false;
    }
    
    public override void Damage () {
        // The guard keeps a second hit from restarting the knockback. The alpaka is pushed 0.8
        // along x away from am.alpaka, and 0.2 up either way.
        if (state != STATE.DAMAGE) {
            state = STATE.DAMAGE;
            ChangeAlpaka(state, transform.position);
            
            if (am.alpaka.transform.position.x > transform.position.x) {
                target = new Vector3(transform.position.x - 0.8f, transform.position.y + 0.2f, transform.position.z);
            } else {
                target = new Vector3(transform.position.x + 0.8f, transform.position.y + 0.2f, transform.position.z);
            }
        }
    }
    
    public bool Mix (Alpaka food) {
        // Like Attack, but the food must not already be mixing or reacting. It is also blocked
        // during an attack and while the first or last query is shown.
        if (food.state != STATE.MIX && state != STATE.LEVEL_UP && food.state != STATE.DAMAGE && state != STATE.ATTACK && !am.game_main.SHOW_FIRST_QUERY && !am.game_main.SHOW_LAST_QUERY && CheckAttackFood(food)) {
            SetAttackFood(food);
            state = STATE.MIX;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false if the food already waits in next_food. The scan stops at the first null
    /// because the queue is packed. current_food is not checked here.
    /// </summary>
    bool CheckAttackFood (Alpaka food) {
        for (int i=0;i<next_food.Length;i++) {
            if (next_food[i] != null) {
                if (next_food[i] == food) {
                    //すでに食糧で待機中
                    return false;
                }
            } else {
                break;
            }
        }
        return true;
    }

    void SetAttackFood (Alpaka food) {
        // A food becomes current only if nothing is current and the queue is empty. If something
        // is queued while current_food is null, the food is appended instead, so order is kept.
        if (current_food == null) {
            if (next_food[0] == null) {
                current_food = food;
                target = food.transform.position;
                return;
            } 
        } else if (current_food == food) {
            current_food = food;
            target = food.transform.position;
            return;
        }
        for (int i=0;i<next_food.Length;i++) {
            if (next_food[i] == null) {
                next_food[i] = food;
                break;
            }
        }
    }

    /// <summary>
    /// Example: [A, B, C, null, …] gives current_food = A. The loop copies B to slot 0 and C to
    /// slot 1, breaks at i = 3, and clears slot 2, leaving [B, C, null, …]. With all ten slots
    /// filled, the loop ends at i = 10 and slot 9 is cleared.
    /// </summary>
    void SetNextAttackFood () {
        
        current_food = next_food[0];
        
        int i=1;
        for (;i<next_food.Length;i++) {
            if (next_food[i] == null) {
                break;
            } else {
                next_food[i-1] = next_food[i];
            }
        }
        // Clears the old last slot, so no entry appears twice; a queue of one entry ends up empty.
        next_food[i-1] = null;
        
        // With an empty queue, current_food becomes null and target is left unchanged.
        if (current_food != null) {
            target = current_food.transform.position;
        }
    }



    /// <summary>
    /// The body runs only once per level-up, because later calls see LEVEL_UP. It dims the
    /// background, blinks the walk sprite by zeroing the scale, and plays the extra sequence when
    /// leaving level 0. It then loads the new level's textures, restores the background and music,
    /// and resumes.
    /// </summary>
    public IEnumerator LevelUp () {
        if (state != STATE.LEVEL_UP) {
            state = STATE.LEVEL_UP;
            
            StartCoroutine ( am.game_main.StopBGM () );
            
            // The guard keeps a second call from restarting the sequence.
            gameObject.layer = 2;
            yield return new WaitForSeconds ( 1.0f );
            
            back.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            back.color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            back.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            yield return new WaitForSeconds ( 2.0f);
            // level still holds the old level here, so type 1 zooms out when leaving levels 4 to
            // 6. Five steps of 0.2 add 1.0 to the orthographic size over 0.25 s.
            if (Data.alpaka_type == 1 && level >= 4 && level != 7) {
                Camera.main.orthographicSize += 0.2f;
                yield return new WaitForSeconds ( 0.05f );
                Camera.main.orthographicSize += 0.2f;
                yield return new WaitForSeconds ( 0.05f );
                Camera.main.orthographicSize += 0.2f;
                yield return new WaitForSeconds ( 0.05f );
                Camera.main.orthographicSize += 0.2f;
                yield return new WaitForSeconds ( 0.05f );
                Camera.main.orthographicSize += 0.2f;
                yield return new WaitForSeconds ( 0.05f );
            }
            
            Sprite walk = Textures.alpaka_walk_1;
            // Leaving level 0 blinks the food walk sprite instead of the alpaka walk sprite.
            if (level == 0) {
                walk = Textures.alpaka_food_walk_1;
            }
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            
            yield return new WaitForSeconds(0.1f);

            
            // state is set to LEVEL_UP again before each blink step, so any change made during a
            // wait is overwritten.
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);

            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            state = STATE.LEVEL_UP;
            sr.sprite = null;
            transform.localScale = new Vector3(0, 0, 0);
            ChangeDir(target);
            
            yield return new WaitForSeconds ( 0.1f );
            
            state = STATE.LEVEL_UP;
            sr.sprite = walk;
            ChangeScale(SCALE.WALK, Data.rare, true);

            // When leaving level 0, another is placed on the alpaka and the sprite flashes
            // Textures.alpaka_another at a fixed scale. another.Escape is then called.
            if (level == 0) {
                another.transform.position = transform.position;
                
                Textures.LoadAnother();
                
                Vector3 scale_another = new Vector3( 0.95f, 0.83f, 1.0f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = Textures.alpaka_another;
                transform.localScale = scale_another;
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.3f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = null;
                transform.localScale = new Vector3(0, 0, 0);
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.1f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = Textures.alpaka_another;
                transform.localScale = scale_another;
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.2f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = null;
                transform.localScale = new Vector3(0, 0, 0);
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.1f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = Textures.alpaka_another;
                transform.localScale = scale_another;
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.2f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = null;
                transform.localScale = new Vector3(0, 0, 0);
                ChangeDir(target);
                
                state = STATE.LEVEL_UP;
                sr.sprite = Textures.alpaka_another;
                transform.localScale = scale_another;
                ChangeDir(target);
                
                yield return new WaitForSeconds ( 0.3f );
                
                state = STATE.LEVEL_UP;
                sr.sprite = null;
                transform.localScale = new Vector3(0, 0, 0);
                ChangeDir(target);
                
                another.Escape ();
            } else {
                yield return new WaitForSeconds ( 0.5f );
            }

            
            state = STATE.LEVEL_UP;
            // Textures are loaded for Data.level before level takes that value, so GetSeIndex and
            // ChangeScale use the new level from here on.
            Textures.StartAlpaka(Data.level);
            level = Data.level;
            sr.sprite = Textures.alpaka_walk_1;
            ChangeScale(SCALE.WALK, Data.rare, false);

            yield return new WaitForSeconds ( 1.0f );
            
            StartCoroutine ( am.game_main.PlayBGM () );
            
            back.color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            back.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            back.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            
            yield return new WaitForSeconds ( 1.0f );
            
            // With a food still queued as current, mixing resumes directly. Otherwise a new target
            // is chosen.
            if (current_food == null) {
                StartCoroutine(ChangeTarget(false));
            } else {
                state = STATE.MIX;
            }
            transform.position = new Vector3(this.transform.position.x, this.transform.position.y, GetZ());

            // The energy gauge is reset to the new level's range and animated from 0 up to the
            // current experience. Level 7 skips this.
            if (level != 7) {
                GuiResources.SetEnergyGauge(Data.exp, Data.GetNextExp());
                GuiResources.energy_gauge.SetNextValue(0f, true);
                GuiResources.energy_gauge.SetNextValue(Data.exp, false);
                GuiResources.energy_num.SetNumber(Data.exp, false);
            }

            // From level 6, an ending for the alpaka type plays unless both endings 0 and 1 are
            // enabled. If they are, the type's own ending flag (2 for type 0, 3 for type 1) shows
            // the last query. Otherwise the enemy is enabled and appears.
            if (level == 6) {
                if (Data.alpaka_type == 0) {
                    if (Data.ending_enabled[0] != 1 || Data.ending_enabled[1] != 1) {
                        am.game_main.Ending(0);
                    } else if (Data.ending_enabled[2] == 1) {
                        StartCoroutine(am.game_main.ShowLastQuery());
                    } else {
                        Data.EnemyEnable();
                        am.game_main.SetEnemyGauge();
                        enemy.Appear();
                    }
                } else if (Data.alpaka_type == 1) {
                    if (Data.ending_enabled[0] != 1 || Data.ending_enabled[1] != 1) {
                        am.game_main.Ending(1);
                    } else if (Data.ending_enabled[3] == 1) {
                        StartCoroutine(am.game_main.ShowLastQuery());
                    } else {
                        Data.EnemyEnable();
                        am.game_main.SetEnemyGauge();
                        enemy.Appear();
                    }
                }
            } else if (level == 7) {
                if (Data.alpaka_type == 0) {
                    am.game_main.Ending(2);
                } else if (Data.alpaka_type == 1) {
                    am.game_main.Ending(3);
                }
            }
        }
    }
    
    /// <summary>
    /// The final level-up fades the ambient light to black, grants Data.ALPAKA_EXP and loads that
    /// level's textures. It hides the enemy's sprite and fades the light back up. After 4 s it
    /// plays ending 2 or 3 by alpaka type.
    /// </summary>
    public IEnumerator LastLevelUp () {
        if (state != STATE.LEVEL_UP) {
            state = STATE.LEVEL_UP;
            
            gameObject.layer = 2;
            yield return new WaitForSeconds ( 3.0f );
            
            RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f, 1.0f);
            yield return new WaitForSeconds ( 0.2f );
            
            RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            yield return new WaitForSeconds ( 0.2f );
            
            RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            yield return new WaitForSeconds ( 0.2f );
            
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            yield return new WaitForSeconds ( 0.2f );
            
            RenderSettings.ambientLight = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            
            state = STATE.LEVEL_UP;
            // Data.level is read only after Data.UpdateExp, so the textures and level use its
            // value after that call.
            Data.UpdateExp(Data.ALPAKA_EXP);
            Textures.StartAlpaka(Data.level);
            level = Data.level;
            sr.sprite = Textures.alpaka_walk_1;
            ChangeScale(SCALE.WALK, Data.rare, true);

            // ChangeTarget starts while the ambient light is still black, so the alpaka can move
            // during the dark phase.
            StartCoroutine(ChangeTarget(false));
            transform.position = new Vector3(this.transform.position.x, this.transform.position.y, GetZ());


            am.enemy.sr.enabled = false;
            am.game_main.PlayMix ();
            
            yield return new WaitForSeconds ( 5.0f );
            
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f, 1.0f);
            yield return new WaitForSeconds ( 0.1f );
            
            RenderSettings.ambientLight = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            yield return new WaitForSeconds ( 4.0f );
            
            transform.position = new Vector3(this.transform.position.x, this.transform.position.y, GetZ());

            // As in LevelUp, the energy gauge is refilled only if the reached level is not 7.
            if (level != 7) {
                GuiResources.SetEnergyGauge(Data.exp, Data.GetNextExp());
                GuiResources.energy_gauge.SetNextValue(0f, true);
                GuiResources.energy_gauge.SetNextValue(Data.exp, false);
                GuiResources.energy_num.SetNumber(Data.exp, false);
            }

            if (Data.alpaka_type == 0) {
                am.game_main.Ending(2);
            } else if (Data.alpaka_type == 1) {
                am.game_main.Ending(3);
            }
        }
    }


    /// <summary>
    /// Maps a state to a sprite and scale, then faces t. MOVE, ATTACK and MIX change only the
    /// scale, and DOWN only faces t.
    /// </summary>
    public override void ChangeAlpaka (STATE s, Vector3 t) {

        if (s == STATE.MOVE) {
            ChangeScale (SCALE.WALK, Data.rare,false);
        } else if (s == STATE.STAY) {
            if (Textures.alpaka_stay_2 != null) {
                // Random.Range with integers excludes the upper bound, so r is 0 or 1 and each
                // stay sprite has an even chance.
                int r = UnityEngine.Random.Range(0, 2);
                if (r == 0) {
                    sr.sprite = Textures.alpaka_stay_1;
                } else if (r == 1){
                    sr.sprite = Textures.alpaka_stay_2;
                }
            } else {
                sr.sprite = Textures.alpaka_stay_1;
            }  
			ChangeScale (SCALE.STAY, Data.rare,false);
        } else if (s == STATE.ATTACK) {
			ChangeScale(SCALE.ATTACK, Data.rare, false);
        } else if (s == STATE.DAMAGE) { 
            sr.sprite = Textures.alpaka_damage;
			ChangeScale (SCALE.DAMAGE, Data.rare,false);
        }  else if (s == STATE.MIX) { 
			ChangeScale (SCALE.MIX, Data.rare,false);
        } else if (s == STATE.DOWN) {
        }
        // Every state, including DOWN and any state not listed, ends by facing t.
        ChangeDir(t);
    }
}

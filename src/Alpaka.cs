/*
 * Drives one wandering sprite creature on a field bounded by the manager's corner transforms. Run
 * starts the ChangeTarget coroutine, which rests in STAY, then picks a random nearby point and
 * switches to MOVE. Update then runs the handler for the current state each frame, and reaching
 * the point starts ChangeTarget again. Damage breaks in with a knockback that ends in DOWN. On
 * each state change ChangeAlpaka sets the sprite, ChangeScale takes a size from the manager's
 * per-level tables, and ChangeDir mirrors the x scale to face the goal.
 */
using System.Collections;
using UnityEngine;

public class Alpaka : MonoBehaviour
{
    public enum SCALE
    {
        STAY = 0,
        WALK,
        ATTACK,
        DAMAGE,
        MIX,
        DOWN,
        MAX,
    }

    /// <summary>
    /// Behaviour states read by Update each frame; NONE and LEVEL_UP get no per-frame work.
    /// </summary>
    public enum STATE
    {
        NONE = 0,
        STAY,
        MOVE,
        ATTACK,
        DAMAGE,
        MIX,
        DOWN,
        LEVEL_UP,
        MAX,
    }

    /// <summary>
    /// Rows are alpaka types and columns are levels, so level must stay within 0 to 7. OnMove
    /// halves the entry, so type 0 at level 2 walks 4 × 0.5 = 2 units per second.
    /// </summary>
    public static int[,] WALK_SPEED = new int[2, 8]{
                {1, 2, 4, 3, 2, 3, 5, 2},
                {1, 2, 2, 2, 2, 3, 2, 2},
                };
    /// <summary>
    /// Used for the main creature while Data.rare is 1, indexed by Data.rare_level (0 to 3), and
    /// halved in OnMove like WALK_SPEED.
    /// </summary>
    public static int[]  WALK_RARE_SPEED = new int[] { 3, 2, 8, 2};

    public AlpakaManager am;
    public int level;
    public STATE state;
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the idle wait in ChangeTarget
    /// is 3 or 4 seconds.
    /// </summary>
    public const int MIN_TIME = 3;
    public const int MAX_TIME = 5;
    /// <summary>
    /// OnMove keeps target.z equal to the creature's z, so distance checks against it measure only
    /// x and y.
    /// </summary>
    public Vector3 target;
    public SCALE scale_type;
    public int walk_count;
    public int stay_count;
    /// <summary>
    /// Gates both Update and the second half of ChangeTarget.
    /// </summary>
    public bool running;
    /// <summary>
    /// -1 marks the main creature and 999 the enemy. Any other food_id gets food sprites, the plain
    /// scale tables, no rare data and a depth factor of 1.
    /// </summary>
    protected const int FOOD_ID_MAIN = -1;
    protected const int FOOD_ID_ENEMY = 999;
    public int food_id;
    public SpriteRenderer sr;


    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        Transform tr = transform.Find("sprite");
        if(tr != null) {
            sr = tr.GetComponent<SpriteRenderer>();

        }
        // Starts hidden, on layer 2 (Unity's Ignore Raycast) and in NONE until Run.
        Stop();
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Puts the creature 1 unit outside the field, left or right at random, at a height within it,
    /// so the first target that Run picks makes it walk back in.
    /// </summary>
    public void ScreenOut()
    {
        float x = am.area_top_l.position.x - 1f;
        if (Random.Range(0, 2) == 1)
        {
            x = am.area_top_r.position.x + 1f;
        }
        float y = Random.Range(am.area_bottom.position.y, am.area_top_l.position.y);
        transform.position = new Vector3(x, y, transform.position.z);
    }

    /// <summary>
    /// Depth follows height: z = manager z + vertical offset × factor. The rare main creature
    /// always uses 0.98. Otherwise only the main creature gets a factor chosen by Data.alpaka_type
    /// and Data.level, and unlisted levels use 1. Type 0 at level 6 with an offset of 2 gives
    /// manager z + 1.7.
    /// </summary>
    public virtual float GetZ()
    {
        float y = transform.position.y - am.transform.position.y;
        if(Data.rare==1 && food_id==FOOD_ID_MAIN)
        {
            return am.transform.position.z + y * 0.98f;
        }
        if(Data.alpaka_type==0) {
            if (food_id == FOOD_ID_MAIN && Data.level == 0)
            {
                return am.transform.position.z + y * 0.95f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 2)
            {
                return am.transform.position.z + y * 0.95f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 3)
            {
                return am.transform.position.z + y * 0.9f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 4)
            {
                return am.transform.position.z + y * 0.9f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 5)
            {
                return am.transform.position.z + y * 0.9f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 6)
            {
                return am.transform.position.z + y * 0.85f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 7)
            {
                return am.transform.position.z + y * 0.9f;
            }
            return am.transform.position.z + y;
        } else
        {
            if (food_id == FOOD_ID_MAIN && Data.level == 1)
            {
                return am.transform.position.z + y * 1f;
            } else if (food_id == FOOD_ID_MAIN && Data.level == 2)
            {
                return am.transform.position.z + y * 0.95f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 3)
            {
                return am.transform.position.z + y * 0.95f ;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 4)
            {
                // The products here work out to 0.81 at level 4, 0.5625 at level 5, 0.36 at level
                // 6 and 0.99 at level 7.
                return am.transform.position.z + y * 0.9f * 0.9f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 5)
            {
                return am.transform.position.z + y * 0.75f * 0.75f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 6)
            {
                return am.transform.position.z + y * 0.6f * 0.6f;
            }
            else if (food_id == FOOD_ID_MAIN && Data.level == 7)
            {
                return am.transform.position.z + y * 0.9f * 1.1f;
            }
            return am.transform.position.z + y;
        }
    }

    /// <summary>
    /// With force set, ChangeTarget never yields, so it finishes inside this call and the creature
    /// is already in MOVE toward a target when Run returns.
    /// </summary>
    public virtual void Run()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());
        running = true;
        sr.enabled = true;
        gameObject.layer = 0;
        StartCoroutine(ChangeTarget(true));
    }
    public void Stop()
    {
        // The idle wait of ChangeTarget ends here too, so a later Run starts the only one.
        StopAllCoroutines();
        running = false;
        sr.enabled = false;
        gameObject.layer = 2;
        state = STATE.NONE;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (running)
        {
            if (state == STATE.STAY)
            {
                OnStay();
            }
            else  if (state == STATE.MOVE)
            {
                OnMove();
            }
            else if (state == STATE.DAMAGE)
            {
                OnDamage();
            }
            else if (state == STATE.ATTACK)
            {
                OnAttack();
            }
            else if (state == STATE.MIX)
            {
                OnMix();
            }
            else if (state == STATE.DOWN)
            {
                OnDown();
            }
            else if (state == STATE.LEVEL_UP)
            {
                
            }
        }
    }

    public virtual void OnStay()
    {
        // Only levels 5, 6 and 7 replace the sprite that ChangeAlpaka set. The base GetStayTexture
        // returns the same sprite whatever number it is given.
        transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());
        if(level==5)
        {
            sr.sprite = GetStayTexture(3);
        } else if (level == 6)
        {
            sr.sprite = GetStayTexture(1);
        } else if (level == 7)
        {
            sr.sprite = GetStayTexture(3);
        }
    }
    public virtual void OnMove()
    {
        sr.sprite = GetWalkTexture();

        // The enemy uses the WALK_SPEED row opposite to Data.alpaka_type. The rare main creature
        // uses its own table, and every other creature uses the row for Data.alpaka_type.
        if (food_id == FOOD_ID_ENEMY)
        { 
            int type = 1;
            if(Data.alpaka_type==0) {
                type = 1;
            } else
            {
                type = 0;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_SPEED[type,level] * Time.deltaTime * 0.5f);
        }
        else if (Data.rare == 1 && food_id == FOOD_ID_MAIN)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_RARE_SPEED[Data.rare_level] * Time.deltaTime * 0.5f);
        } else
        {
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_SPEED[Data.alpaka_type,level] * Time.deltaTime * 0.5f);
        }

        float z = GetZ();
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
        target.z = z;

        // ChangeTarget sets STAY before it first yields, so this starts only one coroutine per
        // arrival.
        if (0.5f > Vector3.Distance(transform.position, target))
        {
            StartCoroutine(ChangeTarget(false));
        }
    }

    public virtual void OnDamage()
    {
        // Knockback moves at 1 unit per second. Damage puts the target about 1.39 units away (1.2
        // across, 0.7 up), so the creature falls to DOWN after roughly 0.39 s.
        transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime * 0.5f);
        if (1f> Vector3.Distance(transform.position, target))
        {
            if (state != STATE.DOWN)
            {
                state = STATE.DOWN;
                sr.sprite = Textures.alpaka_food_down;
                // ChangeScale already drops the sprite 0.5 for DOWN and the next line drops it 0.5
                // more, 1 unit in all. In DOWN, Update only calls the empty OnDown.
                ChangeScale(SCALE.DOWN, Data.rare, false);
                ChangeDir(target);
                transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
            }
        }
        else if (transform.position == target)
        {
            if (state != STATE.DOWN)
            {
                state = STATE.DOWN;
                sr.sprite = Textures.alpaka_food_down;
                ChangeScale(SCALE.DOWN, Data.rare, false);
                ChangeDir(target);
                transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
            }
        }
    }
    public virtual void OnDown()
    {
    }
    public virtual void OnAttack()
    {

    }
    public virtual void OnMix()
    {

    }

    /// <summary>
    /// Called once per frame from OnMove. walk_count / v is even for v calls, then odd for the next
    /// v. With v = 5, counts 1–4 show frame 1, counts 5–9 frame 2, and counts 10–14 frame 1 again.
    /// </summary>
    public virtual Sprite GetWalkTexture()
    {
        walk_count++;

        int v = 5;
        if(Data.alpaka_type==1 && level==3)
        {
            v = 7;
        }
        else if (Data.alpaka_type == 1 && level == 4)
        {
            v = 9;
        }
        else if (Data.alpaka_type == 1 && level == 6)
        {
            v = 9;
        }

        if (walk_count / v % 2 == 0)
        {
            if (food_id == FOOD_ID_MAIN)
            {
                return Textures.alpaka_walk_1;
            }
            else
            {
                return Textures.alpaka_food_walk_1;
            }
        }
        else {
            if (food_id == FOOD_ID_MAIN)
            {
                return Textures.alpaka_walk_2;
            }
            else {
                return Textures.alpaka_food_walk_2;
            }
        }
    }
    public virtual Sprite GetStayTexture(int bo)
    {
        stay_count++;

        return Textures.alpaka_stay_1;
    }

    /// <summary>
    /// Shows the stay pose at once, then waits unless force is set. If a damage, attack, mix, down
    /// or level-up state began during the wait, the walk is dropped.
    /// </summary>
    public IEnumerator ChangeTarget(bool force)
    {
        state = STATE.STAY;

        if (running)
        {
            ChangeAlpaka(state, transform.position);
            if (!force)
            {
                yield return new WaitForSeconds(Random.Range(MIN_TIME, MAX_TIME));
            }
        }
        if (running && state != STATE.DOWN && state != STATE.ATTACK && state != STATE.LEVEL_UP && state != STATE.DAMAGE && state != STATE.MIX)
        {
            target = GetNextTarget();
            state = STATE.MOVE;
            ChangeAlpaka(state, target);
        }
    }

    /// <summary>
    /// Non-main creatures always use rare 0 and the plain tables. With prev set, the main creature
    /// uses Data.prev_rare and its previous rare or normal level. Otherwise rare 1 switches to
    /// Data.rare_level, and a type 1 main creature uses the _2 tables.
    /// </summary>
    public virtual void ChangeScale(SCALE scale, int rare, bool prev)
    {
        int level = this.level;
        if (food_id != FOOD_ID_MAIN)
        {
            rare = 0;
        }
        int type = Data.alpaka_type;
        if (prev && food_id == FOOD_ID_MAIN)
        {
            rare = Data.prev_rare;
            if (Data.prev_rare == 1)
            {
                level = Data.prev_rare_level;
            } else
            {
                level = Data.prev_level;
            }

        } else
        {
            if (rare == 1)
            {
                level = Data.rare_level;
            }
        }
        // Sign of the old x scale, restored at the end so the facing set by ChangeDir survives the
        // size change.
        float w = transform.localScale.x;

        if (scale == SCALE.STAY)
        {


            if (rare == 0)
            {
                if (food_id != FOOD_ID_MAIN || type==0)
                {
                    transform.localScale = am.scale_stay[level];
                } else
                {
                    transform.localScale = am.scale_stay_2[level];
                }
            }
            else
            {
                transform.localScale = am.scale_rare_stay[level];
            }
        }
        else if (scale == SCALE.WALK)
        {
            if (rare == 0)
            {
                if (food_id != FOOD_ID_MAIN || type == 0)
                {
                    transform.localScale = am.scale_walk[level];
                }
                else
                {
                    transform.localScale = am.scale_walk_2[level];
                }
            }
            else
            {
                transform.localScale = am.scale_rare_walk[level];
            }
        }
        else if (scale == SCALE.ATTACK)
        {
            // The attack size applies only while an attack sprite is showing; otherwise the scale
            // is left as it is.
            if (sr.sprite.name.IndexOf("attack") != -1)
            {
                if (rare == 0)
                {
                    if (food_id != FOOD_ID_MAIN || type == 0)
                    {
                        transform.localScale = am.scale_attack[level];
                    }
                    else
                    {
                        transform.localScale = am.scale_attack_2[level];
                    }
                }
                else
                {
                    transform.localScale = am.scale_rare_attack[level];
                }
            }
        }
        else if (scale == SCALE.MIX)
        {
            if (rare == 0)
            {
                if (food_id != FOOD_ID_MAIN || type == 0)
                {
                    transform.localScale = am.scale_mix[level];
                }
                else
                {
                    transform.localScale = am.scale_mix_2[level];
                }
            }
            else
            {
                transform.localScale = am.scale_rare_mix[level];
            }
        }
        else if (scale == SCALE.DAMAGE)
        {
            // There is no rare damage table, so a rare creature uses its resolved rare level in
            // these tables.
            if (food_id != FOOD_ID_MAIN || type == 0)
            {
                transform.localScale = am.scale_damage[level];
            }
            else
            {
                transform.localScale = am.scale_damage_2[level];
            }
        }
        else if (scale == SCALE.DOWN)
        {
            transform.localScale = am.scale_down;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 0.5f, this.transform.position.z);
        }
        scale_type = scale;
        if (w < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }

    }


    /// <summary>
    /// Negative x faces right. A target with an equal x leaves the scale alone, which is why calls
    /// that pass the creature's own position keep its facing.
    /// </summary>
    public void ChangeDir(Vector3 t)
    {
        if (transform.position.x < t.x)
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        else if (transform.position.x > t.x)
        {
            if (transform.localScale.x < 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    /// <summary>
    /// Only STAY, DAMAGE and DOWN set a sprite here; in MOVE, OnMove sets the walk frame each
    /// frame.
    /// </summary>
    public virtual void ChangeAlpaka(STATE s, Vector3 t)
    {

        if (s == STATE.MOVE)
        { 
            ChangeScale(SCALE.WALK, Data.rare, false);
        }
        else if (s == STATE.STAY)
        {
            sr.sprite = Textures.alpaka_food_stay_1;
            ChangeScale(SCALE.STAY, Data.rare, false);
        }
        else if (s == STATE.ATTACK)
        { 
            ChangeScale(SCALE.ATTACK, Data.rare, false);
        }
        else if (s == STATE.DAMAGE)
        {
            sr.sprite = Textures.alpaka_food_damage;
            ChangeScale(SCALE.DAMAGE, Data.rare, false);
        }
        else if (s == STATE.MIX)
        {
            ChangeScale(SCALE.MIX, Data.rare, false);
        }
        else if (s == STATE.DOWN)
        {
            sr.sprite = Textures.alpaka_food_down;
            ChangeScale(SCALE.DOWN, Data.rare , false);
        }
        ChangeDir(t);
    }

    public void Enable(bool enable)
    {
        this.sr.enabled = enable;
    }

    /// <summary>
    /// Picks a point within 4 units on each axis, each range clipped to the field. From 1 unit left
    /// of the field, x is drawn between the left edge and 3 units in, so the creature walks back
    /// in.
    /// </summary>
    public virtual Vector3 GetNextTarget()
    {
        float w = 4;
        float x = 0, y = 0;
        x = transform.position.x - w;
        if (x < am.area_top_l.position.x) { x = am.area_top_l.position.x; }
        float max_x = transform.position.x + w;
        if (max_x > am.area_top_r.position.x) { max_x = am.area_top_r.position.x; }
        float rx = Random.Range(x, max_x);

        y = transform.position.y - w;
        if (y < am.area_bottom.position.y) { y = am.area_bottom.position.y; }
        float max_y = transform.position.y + w;
        if (max_y > am.area_top_l.position.y) { max_y = am.area_top_l.position.y; }
        float ry = Random.Range(y, max_y);

        return new Vector3(rx, ry, transform.position.z);
    }


    /// <summary>
    /// Faces away from the manager's alpaka after knockback, since the target lies 1.2 units on the
    /// far side. OnDamage then moves it there.
    /// </summary>
    public virtual void Damage()
    {
        state = STATE.DAMAGE;

        ChangeAlpaka(state, transform.position);
        if (am.alpaka.transform.position.x > transform.position.x)
        {
            target = new Vector3(transform.position.x - 1.2f, transform.position.y + 0.7f, transform.position.z);
        }
        else
        {
            target = new Vector3(transform.position.x + 1.2f, transform.position.y + 0.7f, transform.position.z);
        }
        ChangeDir(target);

        am.Down(food_id);
    }
}

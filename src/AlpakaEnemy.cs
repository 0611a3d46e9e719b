/*
 * Enemy version of the creature. Appear makes it glide to a point 6 units above the manager, and
 * Run then starts the inherited wandering, but only while Data.enemy_enable is 1. Damage lowers
 * the shared enemy health, refreshes both gauges and makes the sprite blink. At zero health the
 * enemy leaves the state machine and am.LastLevelUp is called. Each frame the layer makes it
 * hittable only at full power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlpakaEnemy : Alpaka
{

    public bool appear;
    private Vector3 appear_target;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        // Fixed once at Start from the manager's position; later moves of the manager do not shift
        // it.
        appear_target = new Vector3(am.transform.position.x, am.transform.position.y + 6, am.transform.position.z);
        food_id = FOOD_ID_ENEMY;
    }

    public override void Run()
    {
        if (Data.enemy_enable == 1)
        {
            appear = false;
            if (Data.enemy_enable== 1)
            {
                transform.position = appear_target;
            }
            base.Run();
            this.gameObject.layer = 0;
            Debug.Log("RUN");
            // If the health is already zero, the enemy becomes invisible and inert and hands over
            // to the final level-up at once.
            if (Data.enemy_hp == 0)
            {
                state = Alpaka.STATE.NONE;
                GetComponent<Renderer>().enabled = false;
                this.gameObject.layer = 2;
                am.LastLevelUp();
            }
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        // Glides at 10 units per second. MoveTowards ends exactly on the target, so the equality
        // test ends the glide.
        if (appear)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, 20f * Time.deltaTime * 0.5f);
            float z = GetZ();
            transform.position = new Vector3(transform.position.x, transform.position.y, z);
            target.z = z;
            if (transform.position == target)
            {
                Run();
            }
        } else if (Data.enemy_hp > 0)
        {
            base.Update();
        }

        // Layer 2 (Ignore Raycast) applies while Data.power is below POWER_MAX; the layer is
        // rewritten every frame.
        if(Data.power < Data.POWER_MAX)
        {
            this.gameObject.layer = 2;
        } else
        {
            this.gameObject.layer = 0;
        }
    }

    /// <summary>
    /// Ignores level and food_id; only Data.alpaka_type picks the factor.
    /// </summary>
    public override float GetZ()
    {
        float y = transform.position.y - am.transform.position.y;
        if (Data.alpaka_type == 1)
        {
            return am.transform.position.z + y * 0.85f;
        }
        else
        {
            return am.transform.position.z + y * 0.6f;
        }
    }

    /// <summary>
    /// Unlike the base class it never falls down. Within 1 unit of the knockback point it restarts
    /// ChangeTarget, which resets the state to STAY, unless health has already run out.
    /// </summary>
    public override void OnDamage()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime * 0.5f);
        if (1f > Vector3.Distance(transform.position, target))
        {
            if (state != Alpaka.STATE.NONE)
            {
                StartCoroutine(ChangeTarget(true));
            }
        }
    }
    public override Sprite GetStayTexture(int bo)
    {
        stay_count++;

        return Textures.alpaka_enemy_stay_1;
    }

    public override Sprite GetWalkTexture()
    {
        walk_count++;

        // The frame flips every 9 calls, as in the base class.
        int v = 9;
        if (walk_count / v % 2 == 0)
        {
            return Textures.alpaka_enemy_walk_1;
        }
        else
        {
            return Textures.alpaka_enemy_walk_2;
        }
    }

    public override void ChangeAlpaka(STATE s, Vector3 t)
    {

        if (s == STATE.MOVE)
        {
            ChangeScale(SCALE.WALK, Data.rare, false);
        }
        else if (s == STATE.STAY)
        {
            sr.sprite = Textures.alpaka_enemy_stay_1;
            ChangeScale(SCALE.STAY, Data.rare, false);
        }
        else if (s == STATE.ATTACK)
        {
        }
        else if (s == STATE.DAMAGE)
        {
            sr.sprite = Textures.alpaka_enemy_damage;
            ChangeScale(SCALE.DAMAGE, Data.rare, false);
        }
        else if (s == STATE.MIX)
        {
        }
        else if (s == STATE.DOWN)
        {
        }
        ChangeDir(t);
    }

    /// <summary>
    /// The DAMAGE check makes repeat hits during one knockback do nothing.
    /// </summary>
    public override void Damage()
    {
        if (state != STATE.DAMAGE)
        {
            state = STATE.DAMAGE;
            if (am.alpaka.transform.position.x > transform.position.x)
            {
                target = new Vector3(transform.position.x - 1.2f, transform.position.y + 0.7f, transform.position.z);
            }
            else
            {
                target = new Vector3(transform.position.x + 1.2f, transform.position.y + 0.7f, transform.position.z);
            }
            sr.sprite = Textures.alpaka_enemy_damage;
            am.game_main.PlayAttack();
            ChangeDir(target);
            StartCoroutine(Blink());
            Data.EnemyDamage();
            GuiResources.enemy_gauge.SetNextValue(Data.enemy_hp);
            GuiResources.power_gauge.SetNextValue(Data.power);

            if (Data.enemy_hp == 0)
            {
                state = STATE.NONE;
                this.gameObject.layer = 2;
                am.LastLevelUp();
            }
        }
    }
    /// <summary>
    /// Alternates half and full opacity every 0.1 s for 0.4 s in total, ending opaque.
    /// </summary>
    private IEnumerator Blink()
    {
        float time = 0.1f;
        sr.color = new Color(1, 1, 1, 0.5f);
        yield return new WaitForSeconds(time);
        sr.color = new Color(1, 1, 1, 1f);
        yield return new WaitForSeconds(time);
        sr.color = new Color(1, 1, 1, 0.5f);
        yield return new WaitForSeconds(time);
        sr.color = new Color(1, 1, 1, 1f);
        yield return new WaitForSeconds(time);
    }

    public void Attack()
    {
    }

    /// <summary>
    /// Takes Data.level as its own level and shows the stay pose before gliding.
    /// </summary>
    public void Appear()
    {
        sr.enabled = true;
        level = Data.level;
        this.gameObject.layer = 0;
        sr.sprite = Textures.alpaka_enemy_stay_1;
        ChangeScale(SCALE.STAY, 0, false);
        transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());
        target = appear_target;
        appear = true;
    }

    /// <summary>
    /// The 2-unit lift comes after clipping, so targets can lie up to 2 units above the field's top
    /// edge.
    /// </summary>
    public override Vector3 GetNextTarget()
    {
        Vector3 a = base.GetNextTarget();
        a.y += 2;
        return a;
    }
    /// <summary>
    /// Uses the plain tables for type 1 and the _2 tables otherwise, ignoring rare and prev. MIX
    /// and DOWN change only scale_type.
    /// </summary>
    public override void ChangeScale(SCALE scale, int rare, bool prev)
    {
        int level = this.level;
        float w = transform.localScale.x;

        if (scale == SCALE.STAY)
        {
            if (Data.alpaka_type == 1)
            {
                transform.localScale = am.scale_stay[level];
            } else
            {
                transform.localScale = am.scale_stay_2[level];
            }
        }
        else if (scale == SCALE.WALK)
        {
            if (Data.alpaka_type == 1)
            {
                transform.localScale = am.scale_walk[level];
            }
            else
            {
                transform.localScale = am.scale_walk_2[level];
            }
        }
        else if (scale == SCALE.ATTACK)
        {
            if (Data.alpaka_type == 1)
            {
                transform.localScale = am.scale_attack[level];
            }
            else
            {
                transform.localScale = am.scale_attack_2[level];
            }
        }
        else if (scale == SCALE.DAMAGE)
        {
            if (Data.alpaka_type == 1)
            {
                transform.localScale = am.scale_damage[level];
            }
            else
            {
                transform.localScale = am.scale_damage_2[level];
            }
        }
        scale_type = scale;
        if (w < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }


}

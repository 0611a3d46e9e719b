/*
 * Plays a one-off escape run for a separate sprite. Escape picks target_r when the manager lies to
 * its right and target_l otherwise, faces that way and shows the sprite. Update then walks it at
 * 2.5 units per second, swapping frames every 5 calls. Within 0.5 units of the goal it hides,
 * stops and asks Textures to unload the escape sprites.
 */
using UnityEngine;

public class AlpakaAnother : MonoBehaviour
{
    public bool running;
    public Transform target_l, target_r, target;
    public int walk_count;
    public AlpakaManager am;
    public SpriteRenderer sr;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(running)
        {
            sr.sprite = GetWalkTexture();
            transform.position = Vector3.MoveTowards(transform.position, target.position, 5f * Time.deltaTime * 0.5f);
            // running is cleared before the unload, so UnLoadAnother runs once per escape.
            if (0.5f > Vector3.Distance(transform.position, target.position))
            {
                sr.enabled = false;
                running = false;
                Textures.UnLoadAnother();
            }
        }
    }

    private Sprite GetWalkTexture()
    {
        walk_count++;
        int v = 5;
        if (walk_count / v % 2 == 0)
        {
            return Textures.alpaka_escape_walk_1;
        }
        else
        {
            return Textures.alpaka_escape_walk_2;
        }
    }

    public void Escape()
    {
        if (am.transform.position.x > transform.position.x)
        {
            target = target_r;
            // When it heads right, the art is mirrored; heading left, it faces left again.
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        else
        {
            target = target_l;
            if (transform.localScale.x < 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        sr.enabled = true;
        running = true;

    }
}

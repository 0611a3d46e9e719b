/*
 * Moves a cloud left at 0.5 units per second to a point 5 units left of the manager, then jumps it
 * 5 units right of the manager, a 10 unit loop of 20 seconds.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public AlpakaManager am;
    public Vector3 default_pos;
    public Vector3 left_pos;
    public Vector3 right_pos;

    private float move;

    void Start()
    {
        default_pos = transform.position;
        left_pos = new Vector3(am.transform.position.x - 5.0f, default_pos.y, default_pos.z);
        right_pos = new Vector3(am.transform.position.x + 5.0f, default_pos.y, default_pos.z);
        move = 1.0f;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, left_pos, move * Time.deltaTime * 0.5f);
        // MoveTowards returns the target itself when it arrives, so the exact comparison is met.
        if(transform.position == left_pos)
        {
            transform.position = right_pos;
        }
    }
}

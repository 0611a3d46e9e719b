using UnityEngine;

public class Utils
{
    public static void Log(string str)
    {
        Debug.Log(str);
    }

    /// <summary>
    /// ポインタの下にあるオブジェクトを返す. layer_mask に含まれるレイヤーのものだけが対象で,
    /// なければ null.
    /// </summary>
    public static GameObject GetObject(Camera camera, int layer_mask)
    {
        Vector3 pos = camera.ScreenToWorldPoint(Input.mousePosition);
        Collider2D col = Physics2D.OverlapPoint(pos, layer_mask);
        if (col == null)
        {
            return null;
        }
        return col.gameObject;
    }
}

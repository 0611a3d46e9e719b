using UnityEngine;

/// <summary>
/// 図鑑プレハブの UI (optout ボタン) を target カメラの画面上の同じ位置・大きさに保つ.
/// カメラが動いても, ズームアウトしても画面内に残る.
/// </summary>
public class FixUI : MonoBehaviour
{
    public Camera target;

    // プレハブを作ったときのカメラの orthographicSize.
    private const float BASE_SIZE = 5f;
    private Vector3 pos;
    private Vector3 scale;

    void Awake()
    {
        // 原点にある BASE_SIZE のカメラから見た位置として覚えておく.
        pos = transform.position;
        scale = transform.localScale;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        float r = target.orthographicSize / BASE_SIZE;
        Vector3 cam = target.transform.position;
        transform.position = new Vector3(cam.x + pos.x * r, cam.y + pos.y * r, pos.z);
        transform.localScale = scale * r;
    }
}

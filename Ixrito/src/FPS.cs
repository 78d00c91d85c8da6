using UnityEngine;

/// <summary>
/// This class shows the frame per second rate via a text mesh.
/// </summary>
public class FPS : MonoBehaviour
{
    [SerializeField]
    private TextMesh _text;
    private float _deltaTime = 0;
    private void Update()
    {
        _deltaTime = Time.smoothDeltaTime;
        // Skips the division when smoothDeltaTime is zero, which can happen on the first frame.
        if (_deltaTime > 0)
        {
            _text.text = "FPS:" + (1 / Time.smoothDeltaTime).ToString("F2");
        }
    }
}

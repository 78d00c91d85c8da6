/*
 * Draws a progress bar by scaling a transform's width from a fixed full size.
 */
using UnityEngine;

public class PowerUpUI : MonoBehaviour
{
    [SerializeField]
    private Transform   _bar;
    private Vector3     _fullBar    = new Vector3(3.35f, 0.86f, 1.0f);
    private Vector3     _barSize    = Vector3.one;

	// Update is called once per frame
	void Update()
    {

	}

    /// <summary>
    /// Example: 3 left of 6 gives an x scale of 1.675, while y and z stay at full size; maxTime
    /// must be nonzero.
    /// </summary>
    public void SetBar(float timeLeft, float maxTime)
    {
        _barSize.x = _fullBar.x * timeLeft / maxTime;
        _barSize.y = _fullBar.y;
        _barSize.z = _fullBar.z;

        _bar.localScale = _barSize;
    }
}

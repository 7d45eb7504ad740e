using UnityEngine;

public class UIFx : MonoBehaviour
{
    public bool absValue;

    [Range(0.1f, 10f)]
    public float time = 0.3f;

    public Vector3 delta = Vector2.up * 0.1f;

    private Vector3 basePos;

    // Use this for initialization
    void Start()
    {
        basePos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // One full sine cycle every time seconds; with absValue the motion bounces on one side of
        // basePos at twice the rate.
        float f = Mathf.Sin(Time.time * Mathf.PI * 2 / time);
        if (absValue) { f = Mathf.Abs(f); }
        transform.localPosition = basePos + delta * f;
    }
}

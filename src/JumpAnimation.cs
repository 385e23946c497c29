/*
 * Raises the object along a serialized curve for a given duration, scaled by jumpHeight above the
 * height recorded in Start.
 */
using UnityEngine;

public class JumpAnimation : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve jumpCurve;

    [Range(0.1f, 2.5f)]
    [SerializeField]
    private float jumpHeight = 1.0f;

    private float originalHeight;
    private bool playing;
    private float progress;
    private float duration;

    public bool isPlaying => playing;
    
    void Start()
    {
        originalHeight = transform.position.y;
    }
    
    void Update()
    {
        if (playing == false)
            return;
        
        // progress runs from 0 to 1 over duration seconds, e.g. a duration of 0.7 and a 0.1 s
        // frame advance it by about 0.14.
        progress += Time.deltaTime / duration;
        progress = Mathf.Clamp01(progress);
        float curveValue = jumpCurve.Evaluate(progress);

        // Height is set relative to the height recorded at Start, not to the current height.
        transform.position = transform.position.WithY(originalHeight + curveValue * jumpHeight);

        if (progress >= 1.0f)
            playing = false;
    }

    public void Play(float duration)
    {
        playing = true;
        progress = 0.0f;
        this.duration = duration;
    }
}

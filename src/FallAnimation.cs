/*
 * Once Play is called, drops its object under gravity, then after the serialized duration asks the
 * parent variant to die one second later.
 */
using UnityEngine;

public class FallAnimation : MonoBehaviour
{
    private bool playing;
    
    public bool isPlaying => playing;
    
    // Update is called once per frame
    void Update()
    {
        if (playing == false)
            return;
        
        // duration keeps shrinking after it passes zero, so Kill is called every frame from then
        // on; Kill ignores repeated calls.
        duration -= Time.deltaTime;
        velocity += Physics.gravity.y * Time.deltaTime;
        transform.position = transform.position.WithY(transform.position.y + velocity * Time.deltaTime);

        if (duration < 0.0f)
        {
            try
            {
                gameObject.GetComponentInParent<AbstractCharacterVariant>().Kill(1.0f);
            }
            catch (System.Exception e)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Play()
    {
        playing = true;
    }
    
    [SerializeField]
    private float duration = 1.0f;
    private float velocity = 0.0f;
}

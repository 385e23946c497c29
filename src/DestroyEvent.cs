/*
 * After Play is called, drops the object under hand-integrated gravity, updating velocity before
 * position each frame. Once one second has run out, it calls Kill every frame on the nearest
 * AbstractCharacterVariant above it.
 */
using UnityEngine;

public class DestroyEvent : MonoBehaviour
{
    private float duration = 1f;

    private bool playing;
    private float velocity;

    private void Update()
    {
        if (!playing)
        {
            return;
        }

        duration -= Time.deltaTime;
        velocity += Physics.gravity.y * Time.deltaTime;
        transform.position = transform.position.WithY(transform.position.y + velocity * Time.deltaTime);

        if (duration < 0)
        {
            gameObject.GetComponentInParent<AbstractCharacterVariant>().Kill(1f);
        }

        Debug.Log($"Playing animation fall. Remaining duration = {duration}. Velocity = {velocity}. Transform = {transform.localPosition.ToString()}", transform);
    }

    public void Play()
    {
        playing = true;
    }
}

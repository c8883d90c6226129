/*
 * Pulses a sprite's alpha back and forth between two white tints without stopping.
 */
using UnityEngine;

public class FlashSprite : MonoBehaviour
{
    public float speed = 1.0f;
    public float m_maxAlpha = 0.33f;
    public float m_minAlpha = 0.0f;

    private SpriteRenderer m_sprite;

    private float m_timer = 0;
    private Color m_from;
    private Color m_to;

    // Use this for initialization
    void Start()
    {
        m_sprite = GetComponent<SpriteRenderer>();
        m_from = Color.white;
        m_from.a = m_maxAlpha;
        m_to = Color.white;
        m_to.a = m_minAlpha;

    }

    // Update is called once per frame
    void Update()
    {
        // At speed 1 each fade lasts about one second.
        m_timer += Time.deltaTime * speed;

        m_sprite.color = Color.Lerp(m_from, m_to, m_timer);

        // Once the timer reaches 1, the endpoints swap so the next fade runs the other way,
        // starting from where this one ended.
        if (m_timer >= 1)
        {
            m_timer = 0;
            Color inter = m_from;

            m_from = m_to;

            m_to = inter;
        }
    }


}

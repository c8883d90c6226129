/*
 * Runs one pot in a paint-pouring puzzle built on NGUI. The player drags a pot with the mouse, and
 * on release it pours into the pot under the cursor. That pot's Fill takes what fits and returns
 * the rest. Both pots then animate their fill level and liters label at 0.25 seconds per liter
 * moved. A pot that ends an animation at exactly 4 liters plays the success tweens and starts
 * PaintGame's Success coroutine.
 */
using System;
using UnityEngine;

public class PaintPot : MonoBehaviour
{
    public int m_totalLiters;
    public int m_startLiters;
    public bool m_isDragged = false;
    public Camera m_camera;

    private Vector3 m_initialPos;
    private float m_zDepht = 0.5f;
    private UISprite m_paintSprite;
    private UILabel m_labelLiters;
    private TweenColor m_tweenColor;
    private TweenAlpha m_tweenHalo;
    private TweenScale m_tweenText;
    private int m_currentLiters;
    private bool m_inAnimation;
    private int m_newValue;
    private float m_timePerLiter = 0.25f;
    private float m_currentTime = 0;
    private float m_totalTime;

    private void Start() {
        m_tweenColor = GetComponentInChildren<TweenColor>();
        m_tweenHalo = GetComponentInChildren<TweenAlpha>();
        m_tweenText = GetComponentInChildren<TweenScale>();
        // The camera is taken from the children of NGUI's UICamera, replacing any value set in the
        // inspector.
        m_camera = FindObjectOfType<UICamera>().transform.GetComponentInChildren<Camera>();
        m_initialPos = transform.position;
        m_paintSprite = transform.FindChild("Paint").GetComponent<UISprite>();
        m_labelLiters = GetComponentInChildren<UILabel>();
        m_currentLiters = m_startLiters;
        m_newValue = m_startLiters;
        m_paintSprite.fillAmount = (float)m_currentLiters / (float)m_totalLiters;
        m_labelLiters.text = m_currentLiters + "L";
    }

    private void Update() {
        if (m_inAnimation) {
            m_currentTime += Time.deltaTime;
            // Interpolates from the old level to m_newValue; the label shows the truncated value,
            // so it steps in whole liters.
            float amount = Mathf.Lerp(m_currentLiters, m_newValue, m_currentTime / m_totalTime);
            m_paintSprite.fillAmount = amount / m_totalLiters;
            m_labelLiters.text = (int)amount + "L";
            // m_currentLiters is committed only once the time is up, so the lerp keeps a fixed
            // start point during the animation.
            if (m_currentTime >= m_totalTime) {
                m_currentLiters = m_newValue;
                m_labelLiters.text = m_currentLiters + "L";
                if (m_currentLiters == 4) {
                    m_tweenColor.PlayForward();
                    m_tweenHalo.PlayForward();
                    m_tweenText.PlayForward();

                    StartCoroutine(PaintGame.s_instance.Success());
                }
                m_inAnimation = false;
            }
        }
        else {
            if (m_isDragged) {
                // The pot follows the mouse at 0.5 units past the camera's near plane.
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_camera.nearClipPlane + m_zDepht);
                transform.position = m_camera.ScreenToWorldPoint(mousePos);
            }
        }
    }

    /// <summary>
    /// NGUI sends true on press and false on release.
    /// </summary>
    private void OnPress(bool pressed) {
        if (PaintGame.s_instance.m_isStarted) {
            if (pressed) {
                if (!m_isDragged && PaintGame.s_instance.CanInteract()) {
                    m_isDragged = true;
                    // Raising the depth by 3 on the sprite and on each child draws the dragged pot
                    // above the others. The collider is disabled so that, on release, the hovered
                    // object is the pot underneath and not this one. Release lowers both by the
                    // same 3.
                    transform.GetComponent<UISprite>().depth += 3;
                    transform.GetComponent<Collider>().enabled = false;
                    for (int i = 0; i < transform.childCount; i++) {
                        transform.GetChild(i).GetComponent<UIWidget>().depth += 3;
                    }
                }
            }
            else {
                if (m_isDragged) {
                    m_isDragged = false;
                    transform.GetComponent<UISprite>().depth -= 3;
                    transform.GetComponent<Collider>().enabled = true;
                    for (int i = 0; i < transform.childCount; i++) {
                        transform.GetChild(i).GetComponent<UIWidget>().depth -= 3;
                    }
                    EndDrag();
                }
            }
        }
    }

    private void EndDrag() {
        GameObject hoveredObject = UICamera.hoveredObject;
        if (hoveredObject != null) {
            Debug.Log("hovered object name = " + hoveredObject.name);
        }
        // Any hovered object whose name contains "Pot" is treated as a target pot.
        if (hoveredObject != null && hoveredObject.name.Contains("Pot")) {
            PaintPot pot = hoveredObject.GetComponent<PaintPot>();
            
            SoundsManager.s_instance.PlayInteractionSound("FillPaint");
            // Example: this pot holds 4 and the target holds 2 of 5. Fill returns 1, so this pot
            // animates from 4 to 1 over 0.75 seconds while the target goes from 2 to 5.
            int rest = pot.Fill(m_currentLiters);
            m_newValue = rest;
            m_totalTime = m_timePerLiter * Mathf.Abs(m_currentLiters - m_newValue);
            m_currentTime = 0;
            m_inAnimation = true;
        }
        transform.position = m_initialPos;
    }

    public bool IsReady() {
        return !m_inAnimation;
    }

    public void Reset() {
        m_isDragged = false;
        transform.position = m_initialPos;
        m_currentLiters = m_startLiters;
        m_newValue = m_startLiters;
        m_paintSprite.fillAmount = (float)m_currentLiters / (float)m_totalLiters;
        m_labelLiters.text = m_currentLiters + "L";
    }

    /// <summary>
    /// A full pot returns the whole amount and starts no animation.
    /// </summary>
    public int Fill(int liters) {
        int freeLiters = m_totalLiters - m_currentLiters;
        if (freeLiters > 0) {
            // A negative rest means everything fit; it is clamped to 0 on return.
            int rest = liters - freeLiters;
            m_newValue = Mathf.Min(m_totalLiters, m_currentLiters + liters);

            m_totalTime = m_timePerLiter * Mathf.Abs(m_newValue - m_currentLiters);
            m_currentTime = 0;
            m_inAnimation = true;

            return Mathf.Max(0, rest);
        }

        return liters;
    }
}

// Stand-in for the NGUI interface kit's widgets (UIRect, UIWidget, UILabel, UISprite, UIPanel, UICamera):
// the state the scripts read and write. Nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) return r;
            }
            return null;
        }
    }
}

public class UIWidget : UIRect
{
    public int depth;
    public Color color = Color.white;

    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UIPanel : UIRect
{
    private float m_alpha = 1f;

    public override float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
}

public class UICamera : MonoBehaviour
{
    // The object under the pointer; the host sets it before it sends OnPress or OnClick.
    public static GameObject hoveredObject;
}

// Stand-in for NGUI's widgets: UIWidget (color), UILabel (text) and UITexture (height). Nothing is
// drawn; the values are kept for the tweens and the views that set them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public int height = 100;
}

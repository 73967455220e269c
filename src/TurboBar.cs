using UnityEngine;

public class TurboBar : MonoBehaviour {
    public RectTransform barFiller;
    float MaxY;
    float MinY;
    float barSizeY;

    void Start() {
		MaxY = barFiller.localPosition.y;
        barSizeY = barFiller.rect.height;
        MinY = MaxY - barSizeY;
	}
	
	/// <summary>
	/// percent 1 gives height 0 and yPos 0; percent 0 gives height 100 and yPos 10000 divided by
	/// MinY.
	/// </summary>
	public void Set(float percent) {
        float height = ((1f - percent) * 100);
        float yPos = 100f / MinY * height;
        Vector3 pos = barFiller.localPosition;
        pos.y = yPos;
        barFiller.localPosition = pos;
    }
}

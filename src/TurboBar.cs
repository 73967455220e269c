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
	/// percent 1 leaves the filler at MaxY; percent 0 lowers it by its height, to MinY.
	/// </summary>
	public void Set(float percent) {
        float height = (percent * barSizeY);
        float yPos = MinY + height;
        Vector3 pos = barFiller.localPosition;
        pos.y = yPos;
        barFiller.localPosition = pos;
    }
}

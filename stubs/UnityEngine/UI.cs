// Stands in for Unity's engine: the UI components that the scripts use.
namespace UnityEngine.UI {

    public class Slider : Behaviour {
        public float value, minValue, maxValue = 1;
    }

    public class Text : Behaviour {
        public string text;
    }

    public class Toggle : Behaviour {
        public bool isOn;
    }
}

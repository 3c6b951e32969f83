/*
 * Slider event named "sliderEvent" whose Value holds the slider's new value.
 */
namespace Welrarel
{
    public class XSliderEvent : XActionEvent
    {
        public XSliderEvent(XComponent component, float value)
            : base(component, "sliderEvent")
        {
            Value = value;
        }
    }
}

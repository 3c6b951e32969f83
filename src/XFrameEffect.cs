/*
 * Base for per-frame effects on a component. Start calls OnEffectStart and then registers for
 * frames, and Stop calls OnEffectEnd while IsRunning is still true and then unregisters. OnFrame
 * forwards to OnEffectFrame only while the effect is running.
 */
namespace Welrarel
{
	public abstract class XFrameEffect:XFrameListener
	{
		
		protected XComponent component;
		
		protected bool isRunning;
		
		protected abstract void OnEffectFrame ();
		
		
		protected abstract void OnEffectStart ();
		
		protected abstract void OnEffectEnd ();
		
		
		public XFrameEffect (XComponent component)
		{
			this.component = component;
		}
		
		
		public void Start(){
			OnEffectStart ();
			component.AddFrameListener (this);
			isRunning = true;
		}
		
		
		public void Stop(){
			OnEffectEnd ();
			isRunning = false;
			component.RemoveFrameListener (this);
		}
		
		
		public void OnFrame(){
			if (IsRunning) {
				OnEffectFrame ();
			}
		}
		
		
		public XComponent Component {
			get {
				return component;
			}
		}

		public bool IsRunning {
			get {
				return isRunning;
			}
		}
		
	}
}

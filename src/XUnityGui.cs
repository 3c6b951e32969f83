/*
 * A GUI container that can be created with a parent container or with none.
 */
namespace Welrarel
{
	public class XUnityGui : XContainer
	{
		public XUnityGui(XuiManager gui, XContainer parent) : base(gui,parent) {

		}

		public XUnityGui(XuiManager gui) : base(gui,null){
		}
	}
}

using System.Collections.Generic;
using System.Drawing;

namespace Crisis {
	// Placeholder under construction.
	public class PrevAirScreen {
		public PrevAirScreen( MapDrawControl aDrawControl ) { }
		public void EnterState( object aNextState ) { }
		public void Draw( MapDrawControl aDrawControl, List<Drawer> aJunkL, Point arg2 ) { }
		public void MouseClick( string aButtonName, Point aMouseLoc ) { }
		public void LeaveState( string obj ) { }
	}
}

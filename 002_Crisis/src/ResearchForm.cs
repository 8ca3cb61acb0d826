using System.Windows.Forms;

namespace Crisis {
	// Placeholder under construction.
	public class ResearchForm : Form {
		public ResearchItem OriginalResearch { get; private set; }
		public ResearchItem SelectedResearch { get; private set; }
	}
}

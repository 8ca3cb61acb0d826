using System.Windows.Forms;

namespace Crisis {
	// Placeholder under construction.
	public class ReichForm : Form {
	}
}

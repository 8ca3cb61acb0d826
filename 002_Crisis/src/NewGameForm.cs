using System.Windows.Forms;

namespace Crisis {
	// Placeholder under construction: the dialog comes next.
	public class NewGameForm : Form {
		public GameAttributeComplexList Gacl { get; private set; }
		public GameAttributeComplexList.GameLevel mDifficultyLevel;

		public NewGameForm() {
			Gacl = GameAttributeComplexList.BuildGameAttributes();
		}

		/// <summary>
		/// The random start: picks that suit aLevel, with no dialog shown.
		/// </summary>
		public void BuildRandomGame( GameAttributeComplexList.GameLevel aLevel ) {
			Gacl.ClearChoices();
			Gacl.BuildRandomGame( aLevel );
			mDifficultyLevel = aLevel;
		}
	}
}

/*
 * Exposes the learning view's two card storyboards, MoveAwayCard and MoveBackCard, as properties
 * so that code holding the view can start them.
 */
using System.Windows.Media.Animation;
using BlitzCards.Data;
using BlitzFramework.Presentation;

namespace BlitzCards.Views {
	/// <summary>
	/// Interaction logic for LearnView.xaml
	/// </summary>
	public partial class LearnView : UserControlViewBase {
		public Storyboard MoveAwayCard { get; set; }
		public Storyboard MoveBackCard { get; set; }

		public LearnView()
		{
			InitializeComponent();
			
			// This has to run after InitializeComponent, because the storyboards are defined in
			// the XAML resources that the call loads.
			MoveAwayCard = (Storyboard)Resources["MoveAwayCard"];
			MoveBackCard = (Storyboard)Resources["MoveBackCard"];
			Storyboard.SetTarget(MoveAwayCard, CardHost);
			Storyboard.SetTarget(MoveBackCard, CardHost);
			
			
		}
	}
}

/*
 * Code-behind for a WPF user control; its constructor just builds the control from its XAML
 * markup.
 */
namespace Monetization.Views.CustomControls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;

	using Monetization.Payments;
	
	public partial class PriceSelectThreeButtonsTrialControl_FamilyLicenses : UserControl
	{
		public PriceSelectThreeButtonsTrialControl_FamilyLicenses()	{
			// Without this call, the elements declared in the XAML are never created.
			InitializeComponent();
		}
	}
}

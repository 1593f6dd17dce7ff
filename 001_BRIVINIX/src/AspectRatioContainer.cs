/*
 * Empty class with only a parameterless constructor and no state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BRIVINIX
{
	public class AspectRatioContainer
	{
		public AspectRatioContainer()
		{
		}
	}
}

/*
 * Gives a view one Title property, which starts as "Settings".
 */
namespace BRIVINIX.ViewModels
{
    public class AboutViewModel
    {
        public string Title { get; set; } = "Settings";
    }
}

// The phone's part for app D: starts the host stand-in, creates App, runs the UI queue and prints each page that
// comes to the screen. Each argument is a touch, in order: a button's or label's text, an image's file, a list
// row's text, a tab's or segment's title, a list's item as LIST=ITEM (comboOrigin=Kajang), or Back (the phone's back
// button).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PhoneHost;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

Phone.Start();
var app = new BRIVINIX.App();
// shown is the page whose header was last printed; seen keeps each element's last printed text so
// unchanged text is not repeated; loaded keeps web view sources already printed.
Page shown = null;
var seen = new Dictionary<Element, string>();
var loaded = new HashSet<WebViewSource>();

// Pumps the phone's UI queue in 100 ms slices until the time is up, checking the screen after each
// slice; the header prints only when the page changes, otherwise just changed content, so Settle(1
// s) runs about ten slices.
void Settle(TimeSpan time)
{
    var end = DateTime.Now + time;
    while (DateTime.Now < end)
    {
        Phone.Run(TimeSpan.FromMilliseconds(100));
        Page screen = Phone.Screen(app.MainPage);
        if (screen == shown) { ShowChanges(screen); continue; }
        shown = screen;
        // A page inside a CarouselPage is named by the carousel's type and its 1-based position,
        // so its second child prints as "page 2".
        string name = screen.Parent is CarouselPage carousel
            ? carousel.GetType().FullName + " page " + (carousel.Children.IndexOf((ContentPage)screen) + 1) : screen.GetType().FullName;
        Console.WriteLine("Screen: " + name + " \"" + screen.Title + "\"");
        ShowChanges(screen);
    }
}

// Prints what changed on the screen: each source a web view loads, label texts, list contents and image files.
void ShowChanges(Page screen)
{
    foreach (var element in Tree(screen))
    {
        if (element is WebView web && loaded.Add(web.Source))
        {
            // HTML is printed with tags and runs of whitespace each turned into one space; any
            // other source is read as a UrlWebViewSource.
            string page = web.Source is HtmlWebViewSource html ? Regex.Replace(html.Html, "<[^>]+>|\\s+", " ").Trim() : ((UrlWebViewSource)web.Source).Url;
            Console.WriteLine("  Loads: " + (page.Length > 100 ? page.Substring(0, 100) + "..." : page));
        }
        // A combo box lists each item's display member, a list view each item's IncidentBody or
        // else Text, and an image its file name or else its ToString.
        string text = element is Label label ? label.Text
            : element is SfComboBox combo && combo.DataSource != null ? string.Join(", ", combo.DataSource.Cast<object>().Select(i => i.GetType().GetProperty(combo.DisplayMemberPath).GetValue(i)))
            : element is ListView list && list.ItemsSource != null ? string.Join(" | ", list.ItemsSource.Cast<object>().Select(i => (i.GetType().GetProperty("IncidentBody") ?? i.GetType().GetProperty("Text"))?.GetValue(i)))
            : element is Image image && image.Source != null ? FileOf(image.Source) ?? image.Source.ToString() : null;
        // Empty text, or text equal to what this element last printed, is skipped.
        if (string.IsNullOrEmpty(text) || seen.TryGetValue(element, out var old) && old == text) continue;
        seen[element] = text;
        Console.WriteLine("  " + (element.StyleId ?? element.GetType().Name) + ": " + text);
    }
}

// Walks the tree depth first, adding a page's navigation title view and an open popup's view to
// its logical children.
IEnumerable<Element> Tree(Element element)
{
    yield return element;
    var children = ((IElementController)element).LogicalChildren.ToList();
    if (element is Page page && NavigationPage.GetTitleView(page) is View title) children.Add(title);
    if (element is SfPopupLayout popup && popup.IsOpen) children.Add(popup.PopupView);
    foreach (var child in children)
        foreach (var e in Tree(child)) yield return e;
}

string FileOf(ImageSource source) => (source as FileImageSource)?.File;

// Startup gets five seconds so the first pages appear before any touch.
Settle(TimeSpan.FromSeconds(5));
foreach (string touch in args)
{
    Console.WriteLine("Tap: " + touch);
    Page screen = Phone.Screen(app.MainPage);
    var tabs = Tree(app.MainPage).OfType<TabbedPage>().FirstOrDefault();
    var tab = tabs?.Children.FirstOrDefault(p => p.Title == touch);
    // Clearing shown makes the next Settle print the screen header again after every touch.
    shown = null;
    // The current tab's own title falls through to the element search below.
    if (tab != null && tab != tabs.CurrentPage) { tabs.CurrentPage = tab; Settle(TimeSpan.FromSeconds(1)); continue; }
    // The pop is not awaited; Settle pumps the queue so it completes.
    if (touch == "Back") { _ = screen.Navigation.PopAsync(); Settle(TimeSpan.FromSeconds(1)); continue; }
    // The first element in tree order that matches takes the touch; later matches are ignored.
    foreach (var element in Tree(screen))
    {
        if (element is SfComboBox combo && combo.DataSource != null && touch.StartsWith(combo.StyleId + "="))
        {
            // First throws when no item's display text matches the part after "=".
            combo.SelectedItem = combo.DataSource.Cast<object>().First(i => combo.StyleId + "=" + i.GetType().GetProperty(combo.DisplayMemberPath).GetValue(i) == touch);
            break;
        }
        if (element is SegmentedControl.FormsPlugin.Abstractions.SegmentedControl segments && segments.Children.Any(o => o.Text == touch))
        {
            segments.SelectedSegment = segments.Children.IndexOf(segments.Children.First(o => o.Text == touch));
            break;
        }
        if (element is ListView list && list.ItemsSource != null)
        {
            var items = list.ItemsSource.Cast<object>().ToList();
            // List rows are matched only by a Text property.
            int row = items.FindIndex(i => i.GetType().GetProperty("Text")?.GetValue(i) as string == touch);
            if (row >= 0) { Phone.Tap(list, row); break; }
        }
        if (element is View view && (view is Button b && (b.Text == touch || FileOf(b.ImageSource) == touch)
            || view is Label l && l.Text == touch || view is Image i && FileOf(i.Source) == touch))
        {
            Phone.Tap(view);
            break;
        }
    }
    // A touch that matches nothing still settles for a second.
    Settle(TimeSpan.FromSeconds(1));
}
// The phone keeps the app's properties when it goes to sleep.
app.SavePropertiesAsync().Wait();

/*
 * Plain pair of display text and an index string for one row.
 */
using System;

namespace BRIVINIX.Views
{
	public class SettingsButton
	{
		public string Text { get; set; }
		public string Index { get; set; }
		public SettingsButton(string text, string index)
		{
			Text = text;
			Index = index;
		}
	}
}

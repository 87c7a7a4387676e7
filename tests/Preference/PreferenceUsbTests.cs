/*
 * Clicks preference's USB buttons and reads the box each one opens through Answer, with tab 0's
 * Pid_hid set to a full device path. Also checks the PID reset, the language combo, and the about
 * box.
 */
using System.IO;
using Xunit;

namespace Tests.Preference
{
	[Collection("STANDIN_DIR")]
	public class PreferenceButtonTests
	{
		[Theory]
		[InlineData("restart_b", @"usb\vid_0c70&pid_f0b0*", " done")]
		[InlineData("enableb", @"hid\vid_0c70&pid_f0b0*", " done")]
		[InlineData("startb", @"USB\VID_0C70&PID_F0B3*", " no such device")]
		[InlineData("button_all_aqua", "*VID_0C70*", " done")]
		public void Usb_buttons_restart_the_matching_device_and_show_the_answer(string button, string pattern, string answer)
		{
			using (var w = new World(pid: @"hid\vid_0c70&pid_f0b0\0c70_f0b0"))
			{
				w.Lecture();
				using (var a = new App(w.Dir))
				{
					a.P.Click(button);
					Assert.Equal("USB reconnection : RESTART " + pattern + " " + answer, a.P.Answer());
					Assert.Equal(answer == " done", File.Exists(Path.Combine(w.StandIn, "devices", "0c70_f0b0", "restarts")));
				}
			}
		}

		[Fact]
		public void Reset_PID_gives_SRU_which_is_refused_with_the_warning()
		{
			using (var w = new World(devices: 0, pid: @"hid\vid_0c70&pid_f0b0\x"))
			using (var a = new App(w.Dir))
			{
				a.P.Click("button1");
				// Reset puts SRU in the pid box, and enableb then refuses it with a warning
				// instead of a restart.
				Assert.Equal("SRU", a.P.Text("pid"));
				a.P.Click("enableb");
				Assert.Equal("No aquaero is assigned to this tab (SRU).", a.P.Answer());
			}
		}

		[Fact]
		public void The_language_combo_switches_between_English_and_French()
		{
			using (var w = new World(devices: 0))
			using (var a = new App(w.Dir))
			{
				// Exactly one handler before and after the switch, so changing the language does
				// not hook the combo a second time.
				Assert.Equal(1, a.P.LanguageHandlers());
				a.P.Set("Langage", "SelectedIndex", 1);
				Assert.Equal(1, a.P.LanguageHandlers());
				Assert.Equal("Période de lecture :", a.P.Text("label1"));
				Assert.Equal("Préférences", a.P.Text("preference"));
				Assert.Equal("lecture n'est pas lancé : pas de mémoire partagée", a.P.Text("label_path"));
				a.P.Set("Langage", "SelectedIndex", 0);
				Assert.Equal("Reading period:", a.P.Text("label1"));
				// Switching back to index 0 restores the English texts and the item "English".
				Assert.Equal("English", a.P.Get("Langage", "SelectedItem"));
			}
		}

		[Fact]
		public void About_opens_the_about_box_with_the_assembly_attributes()
		{
			using (var w = new World(devices: 0))
			using (var a = new App(w.Dir))
			{
				a.P.Click("button3");
				string about = a.P.Answer("AboutBox1");
				Assert.Contains("Version 1.0.0", about);
				Assert.Contains("Copyright", about);
			}
		}
	}
}

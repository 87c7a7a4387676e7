/*
 * Calls single rules of one preference window through PrefRun's reflection helpers, with no
 * lecture running. The class fixture starts that window once for the whole class, so every test
 * here shares it, and a value one test sets is still there for the next.
 */
using System;
using Xunit;

namespace Tests.Preference
{
	public sealed class OnePreference : IDisposable
	{
		public readonly World W = new World(devices: 1);
		public readonly App A;
		public OnePreference() { A = new App(W.Dir); }
		public void Dispose() { A.Dispose(); W.Dispose(); }
	}

	// the rules under the jobs, on one preference started without lecture
	[Collection("STANDIN_DIR")]
	public class PreferenceRuleTests : IClassFixture<OnePreference>
	{
		readonly PrefRun p;
		public PreferenceRuleTests(OnePreference f) { p = f.A.P; }

		[Fact]
		public void An_SRU_tab_shows_the_device_path_cut_to_its_instance_id()
		{
			p.Call("load_tab", 0);
			Assert.Equal(@"hid\vid_0c70&pid_f0b0\0c70_f0b0", p.Text("pid"));
		}

		[Theory]
		[InlineData(@"hid\vid_0c70&pid_f0b0\7&abc", @"hid\vid_0c70&pid_f0b0*")]
		[InlineData("SRU", "SRU")]
		public void Get_pid_makes_the_last_segment_a_wildcard(string pid, string pattern)
		{
			p.Set("pid", "Text", pid);
			Assert.Equal(pattern, p.Call("get_pid"));
		}

		[Theory]
		[InlineData(0, " done")]
		[InlineData(1, " send error, restart the PC")]
		[InlineData(2, " failed (timeout)")]
		[InlineData(3, " no such device")]
		[InlineData(4, " unknown command")]
		[InlineData(9, " ")]
		public void Format_info_names_each_answer_of_dll_cmd2usb(int info, string text)
		{
			Assert.Equal(text, p.Call("format_info", info));
		}

		[Theory]
		[InlineData(275, 321, " Min : 27 °c MAX : 32 °c")]
		[InlineData(2, 4, "Read failed, attempt 4/10")]
		[InlineData(1, 0, "A fan has stopped. Shut down the PC?")]
		public void Affiche_etat_shows_thresholds_retries_or_stop_PC(int etat, int cpl, string text)
		{
			p.Call("affiche_etat", etat, cpl);
			Assert.Equal(text, p.Text("label_stataqua"));
			// A second call with state 0 must leave the label exactly as the first call set it.
			p.Call("affiche_etat", 0, 0);
			Assert.Equal(text, p.Text("label_stataqua"));
		}

		[Fact]
		public void The_thresholds_follow_ecart_and_ecartminmax_over_the_ambient_value()
		{
			// Gives MAX 7 = 3 + 4 and Min 3, so with no shared memory the ambient value here
			// counts as 0.
			p.Set("ecart", "Value", 3m);
			p.Set("ecartminmax", "Value", 4m);
			Assert.Equal("Min : 3 °c   MAX : 7°c", p.Text("res_recall"));
		}
	}
}

/*
 * Runs as a hidden tray form that polls up to three controllers over USB HID on a timer. It
 * publishes their temperatures, fan speeds, fan power, clock and flow values into a shared-memory
 * block through the AquaeroMem native calls. main_load opens the shared memory and the HID layer
 * and reads Aqualite.ini through load_propertie; lancer_lecture_boucle then writes the slot names,
 * arms timer1 and recalibrates. Each tick, b_go_boucle reads every controller into one reused
 * aquaero_Rev4 buffer and passes it to ecrire_lecture, while recal periodically rewrites
 * water-sensor limits from the ambient reading. Power events, the tray menu and a registered
 * window message stop, restart or reload the loop, and placeholder values of 1.0 are written
 * whenever reading stops.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;
using MivoTix.TranslationClasses;
using Ayende;
using Microsoft.Win32;
using System.Diagnostics;
using MivoTix.UsbHid;
using preference;
namespace lecture
{
	public class lecture : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem ouvrirToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
		// internal representation of config file
		Configuration m_conf;
		/// <summary>
		/// Created in the constructor; supplies BringWindowToTop for the preference window and the
		/// registered message id that WndProc compares against.
		/// </summary>
		sendmsg.sendmsg m_ss = null;
		HidControl m_UsbHid = null;
		/// <summary>
		/// Single decode buffer shared by every controller: each HidDirectReadFromDevice result
		/// overwrites it, so its fields only describe the controller read last;
		/// lancer_lecture_boucle replaces it on each start.
		/// </summary>
		aquaero_Rev4 m_aquaero = null;
		/// <summary>
		/// Lets main_load and a resume create the shared memory only when it is not already open;
		/// cleared whenever the block is closed.
		/// </summary>
		bool m_shm_ok = false;
		// nb boucle avant recalage
		public int m_recalibrage = 0;
		// compteur boucle forcecal
		int m_boucle = 0;
		// nombre de aquaero max 3
		public int m_nbaqua = 0;
		// nombre de aquaero actif et scan usb 
		int m_nbaquain = 0;
		// periode message usb
		public int m_periode = 0;
		// flag pour calibrage
		public bool m_etatrecalibration = false;
		// flag restart
		public bool m_etatrestart_aqua = false;
		// langage des strings  
		public int m_langage = 0;
		
		// pref forms
		public struct pref
		{
			public bool m_valide;
			public bool m_stopPC;
			/// <summary>
			/// Fan speed at or below this value counts as a low reading when m_stopPC is set;
			/// m_ifan is the Fan_RPM index that is watched.
			/// </summary>
			public int m_fanrpm;
			public int m_ifan;
			/// <summary>
			/// Consecutive low fan readings; the shutdown question is asked when it reaches 3.
			/// </summary>
			public int m_cptstop;
			/// <summary>
			/// Failed reads for this controller; b_go_boucle stops polling it once the count passes
			/// 10, and a good read does not lower it.
			/// </summary>
			public int m_erreur;
			public string Pid_hid;
			/// <summary>
			/// Indices into Sensor_Temp, Sensor_Min and Sensor_Max: I_ambiant is read, I_eau and
			/// optionally i_eau_bis receive the computed limits.
			/// </summary>
			public int I_ambiant;
			public int I_eau;
			public int i_eau_bis;
			public bool etatrecalbis;
			/// <summary>
			/// Offsets in whole degrees added to the ambient value in cal_min_max before scaling by
			/// ten.
			/// </summary>
			public int Ecart;
			public int Ecartminmax;
			/// <summary>
			/// Lower bound in degrees for the ambient value, used only when etatminima is true.
			/// </summary>
			public int minima;
			public bool etatminima;
		}
		/// <summary>
		/// One entry per AquaN section, indexed the same way as the HID device index; not allocated
		/// when the file lists no controller.
		/// </summary>
		public pref [] pref_aqua;

		bool m_cpu_run = false;
		
		public lecture()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			pref_aqua = null;
			m_ss = new sendmsg.sendmsg();
		}
		//++++++++++++++++++++++++++++++++++++++++++++++++
		// fin program => arret timer
		//=================================================
		private void main_fin(object sender, System.Windows.Forms.FormClosingEventArgs e) 
		{
			// Runs on every close, including Quit; placeholders are written before the shared
			// memory is closed, so the last published values are 1.0.
			m_UsbHid.HidShutdown();
			ecrire_lecture_bidon();
			AquaeroMem.Dcl.dll_fermer_shm();
			m_shm_ok = false;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lecture));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ouvrirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 4000;
			this.timer1.Tick += new System.EventHandler(this.b_go_boucle);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Visible = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.preferencesToolStripMenuItem,
            this.toolStripSeparator2,
            this.ouvrirToolStripMenuItem,
            this.quitToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(118, 76);
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
			this.preferencesToolStripMenuItem.Text = "Option";
			this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.menu_pref);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(114, 6);
			// 
			// ouvrirToolStripMenuItem
			// 
			this.ouvrirToolStripMenuItem.Name = "ouvrirToolStripMenuItem";
			this.ouvrirToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
			this.ouvrirToolStripMenuItem.Click += new System.EventHandler(this.menu_stop_start);
			// 
			// quitToolStripMenuItem
			// 
			this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
			this.quitToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
			this.quitToolStripMenuItem.Text = "Quit";
			this.quitToolStripMenuItem.Click += new System.EventHandler(this.b_fin);
			// 
			// lecture
			// 
			this.AccessibleName = "";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(15, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "lecture";
			this.ShowInTaskbar = false;
			this.Text = "Aqualite";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.main_load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.main_fin);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		//++++++++++++++++++++++++++
		// apres load
		//===========================
		private bool m_go_encore = true;
		/// <summary>
		/// Drives ecrir_cpu; its interval comes from i_cpu in milliseconds, 1000 when the key is
		/// absent.
		/// </summary>
		private System.Windows.Forms.Timer m_Timer_cpu = new System.Windows.Forms.Timer();
		private void main_load(object sender, System.EventArgs e)
		{
			// Only the tray icon is meant to be visible.
			this.Hide();
			string startAppDir=  "";
		
			if(!m_shm_ok)
			{
				m_shm_ok = AquaeroMem.Dcl.dll_creer_shm("AquaeroSensors2");
				startAppDir = Application.StartupPath.ToString();
				AquaeroMem.Dcl.dll_ecrire_path_shm(startAppDir);
			}
			//--------------------------------
			m_UsbHid = new HidControl();
			this.Controls.Add(m_UsbHid);
			m_UsbHid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
			m_UsbHid.HidInit();		
			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(OnPowerModeChange);
			if(load_propertie())
			{	
				// m_periode is in tenths of a second: a value of 40 gives 4000 ms per tick,
				// replacing the designer value.
				timer1.Interval = m_periode * 100;
				// The countdown starts full, so the first periodic recal comes m_recalibrage ticks
				// after the one lancer_lecture_boucle performs at once.
				m_boucle = m_recalibrage;
				lancer_lecture_boucle();
			}
			else
			{
				// With no ini file load_propertie has already called Application.Exit; returning
				// here skips the CPU timer setup.
				return;
			}
			m_Timer_cpu.Tick += new System.EventHandler(this.ecrir_cpu);
	
			if(m_conf.ValueExists("i_cpu"))
			{
				m_Timer_cpu.Interval = System.Convert.ToInt32(m_conf.GetValue("i_cpu"));
			}else
			{
				m_Timer_cpu.Interval = 1000;
			}
			if(m_conf.ValueExists("i_cpuRun"))
			{
				m_cpu_run = System.Convert.ToBoolean(m_conf.GetValue("i_cpuRun"));
			}
			m_Timer_cpu.Enabled = false;
			// Buffer of capacity 255 that dll_startup fills with the text shown if startup fails.
			System.Text.StringBuilder strMessage = new System.Text.StringBuilder("ABC", 255);
			bool ret = AquaeroMem.Dcl.dll_startup(ref strMessage);

			// On failure the CPU timer stays disabled while timer1 keeps polling the controllers.
			if(ret == false)
			{
				MessageBox.Show(strMessage.ToString(), "aqualite");
				return;
			}

			m_Timer_cpu.Enabled = m_cpu_run;
		}
		//++++++++++++++++++++++++++++++
		// chargement des preferences
		//==============================
		public bool  load_propertie()
		{
			// on met en pause le thread timer
			bool tim_ena = timer1.Enabled;
			// Pauses polling so a tick cannot use half-loaded preferences; the previous state is
			// restored only on the path where the file exists.
			timer1.Enabled = false;
			//----------------------------------
			// load file properties
			//----------------------------------
			if (File.Exists(@"Aqualite.ini"))
			{ 
				// A relative path, resolved against the current working directory rather than
				// Application.StartupPath.
				TextReader reader = new StreamReader("Aqualite.ini");
				m_conf = new Ayende.Configuration(reader);
				reader.Close();
				// valeur generale
				m_etatrecalibration = System.Convert.ToBoolean(m_conf.GetValue("etatrecalibration"));
				m_periode = System.Convert.ToInt32(m_conf.GetValue("periode"));
				// Converts seconds to a tick count using the tick length in whole seconds:
				// recalibrage 600 with periode 40 gives 600 / (40 / 10) = 150 ticks, about 600 s.
				m_recalibrage = System.Convert.ToInt32(m_conf.GetValue("recalibrage")) / (m_periode / 10);
				m_etatrestart_aqua = System.Convert.ToBoolean(m_conf.GetValue("etatrestart_aqua"));							
				m_langage = System.Convert.ToInt32(m_conf.GetValue("langage"));
				//----------------------------------
				// valeur distinct pour chaque aquaero
				//----------------------------------
				m_nbaqua = 0;
				string st = "";
				// Sections Aqua0, Aqua1, Aqua2 are counted in order and the first missing one ends
				// the count, so Aqua0 and Aqua2 without Aqua1 yields one controller.
				for(int i=0;i<3;i++)
				{
					st = "Aqua"+System.Convert.ToString(i);
					if(!m_conf.KeyExists(st))
						break;
					m_nbaqua++;
				}				
				// every configured controller starts active, so polling stops once all have failed 10 times
				m_nbaquain = m_nbaqua;
				// With no controller the preference program is opened, the language and menu texts
				// are not refreshed, and true is still returned, so the loop starts over zero
				// controllers.
				if(m_nbaqua == 0)
				{				
					MessageBox.Show("PAs d'aquaero dans le fichier de preference");
					affiche_pref();
				}else
				{
					// Reallocated on every reload, so the stop and error counters restart from
					// zero.
					pref_aqua = new pref[m_nbaqua];
					for(int i=0;i<m_nbaqua;i++)
					{
						st = "Aqua"+System.Convert.ToString(i);
						if(m_conf.KeyExists(st))
						{
							pref_aqua[i].m_valide = true;
							pref_aqua[i].m_stopPC = System.Convert.ToBoolean(m_conf.GetValue(st, "StopPC"));
							pref_aqua[i].m_fanrpm = System.Convert.ToInt32(m_conf.GetValue(st, "fanrpm"));
							pref_aqua[i].m_ifan = System.Convert.ToInt32(m_conf.GetValue(st, "I_fan"));
							pref_aqua[i].m_cptstop = 0;
							pref_aqua[i].m_erreur = 0;
							pref_aqua[i].Pid_hid = m_conf.GetValue(st, "Pid_hid");
							pref_aqua[i].I_ambiant = System.Convert.ToInt32(m_conf.GetValue(st, "I_ambiant"));
							pref_aqua[i].I_eau = System.Convert.ToInt32(m_conf.GetValue(st, "I_eau"));
							pref_aqua[i].i_eau_bis = System.Convert.ToInt32(m_conf.GetValue(st, "i_eau_bis"));
							pref_aqua[i].etatrecalbis = System.Convert.ToBoolean(m_conf.GetValue(st, "etatrecalbis"));
							pref_aqua[i].Ecart = System.Convert.ToInt32(m_conf.GetValue(st, "Ecart"));
							pref_aqua[i].Ecartminmax = System.Convert.ToInt32(m_conf.GetValue(st, "Ecartminmax"));
							// Optional keys: if either read throws, both fall back to minimum off
							// and 5 degrees, even when the first one succeeded.
							try
							{
								pref_aqua[i].etatminima = System.Convert.ToBoolean(m_conf.GetValue(st, "etatminima"));
								pref_aqua[i].minima = System.Convert.ToInt32(m_conf.GetValue(st, "minima"));
							}
							catch
							{
								pref_aqua[i].etatminima = false;
								pref_aqua[i].minima = 5;
							}
						}
						else
						{
							pref_aqua[i].m_valide = false;
						}
					}   
					//----------------------------------
					// changement de langue
					//----------------------------------
					change_langue(m_langage);
					//----------------------------------
					// change Ui
					//----------------------------------
					changeUI();
				}

				// on relance le thread timer
				timer1.Enabled = tim_ena;
				return true;
			}
			else
			{
				MessageBox.Show("Pas de fichier d'init");
				Application.Exit();
				// False tells main_load not to start the loop.
				return false;
			}
		}	
		//--------------------------------------
		private void change_langue(int lang)
		{
			CultureInfo ci=Thread.CurrentThread.CurrentUICulture;
			// 0 selects English and any other value French; the culture decides which resources
			// changeUI and Resource_globale return.
			if(lang == 0)
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
			else
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");	
		
		}
		//++++++++++++++++++++++++++++
		// changement des textes du menu
		//=============================
		public void changeUI()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lecture));
			resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
			// The start/stop item shows the action the next click performs.
			if(m_go_encore == true)
				this.ouvrirToolStripMenuItem.Text=Resource_globale.stop;
			else
				this.ouvrirToolStripMenuItem.Text=Resource_globale.start;
			resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
		}
		//+++++++++++++++++++++++++
		// menu => show preference
		//=========================
		private void menu_pref(object sender, System.EventArgs e)
		{
			// go we run preference.
			affiche_pref();
		}
		//+++++++++++++++++++++++++
		//  show preference only
		//=========================
		private void affiche_pref()
		{
			System.Diagnostics.Process proc= new System.Diagnostics.Process();
			// on lance l executable
			proc.StartInfo.FileName = "preference.exe";
			proc.Start();
			// Disposing the Process object releases only the handle; the started program keeps
			// running.
			proc.Dispose();
			uint hwnd_ui=0;
			// Reads a window handle from the shared memory and raises that window.
			AquaeroMem.Dcl.dll_lire_hwnd_shm(ref hwnd_ui);
			m_ss.BringWindowToTop(hwnd_ui);
		}

		//---------------------------------------
		private void run_usb(int indice)
		{
			// The controller's Pid_hid made a pattern as preference does: the last segment becomes
			// "*" and "hid" becomes "usb", so its USB device is restarted (command 3).
			string Dev_ = pref_aqua[indice].Pid_hid;
			int n = Dev_.LastIndexOf(@"\");
			if(n >= 0)
				Dev_ = Dev_.Remove(n) + "*";
			Dev_ = Dev_.Replace("hid","usb");
			int info = 0;
			AquaeroMem.Dcl.dll_cmd2usb(3, Dev_, ref info);
		}
		
		//++++++++++++++++++++++++
		// events from os
		//========================
		private void OnPowerModeChange(Object sender, PowerModeChangedEventArgs e) 
		{
			switch (e.Mode) 
			{
				// On resume the HID layer and the shared memory are reopened and reading is
				// restarted, even if it had been stopped from the menu before suspend.
				case PowerModes.Resume:
					m_UsbHid.HidInit();
					if(!m_shm_ok)
					{
						m_shm_ok = AquaeroMem.Dcl.dll_creer_shm("AquaeroSensors2");
						string startAppDir = Application.StartupPath.ToString();
						AquaeroMem.Dcl.dll_ecrire_path_shm(startAppDir);
					}
					if(m_shm_ok)
					{
						m_go_encore = true;
						m_Timer_cpu.Enabled = m_cpu_run;
						lancer_lecture_boucle();
					}
					break;
				// Timers stop first so no tick touches the HID layer or shared memory after they
				// are shut down.
				case PowerModes.Suspend:
					timer1.Enabled = false;
					m_Timer_cpu.Enabled = false;
					m_UsbHid.HidShutdown();
					m_go_encore = false;
					ouvrirToolStripMenuItem.Text=Resource_globale.start;
					AquaeroMem.Dcl.dll_fermer_shm();
					m_shm_ok = false;
					break;
				case PowerModes.StatusChange:
					break;
			}
		}
		//+++++++++++++++
		// Menu quitter
		//===============
		private void b_fin(object sender, System.EventArgs e)
		{
			// Application.Exit closes the form, which raises FormClosing and also runs main_fin.
			ecrire_lecture_bidon();
			AquaeroMem.Dcl.dll_shutdown();
			notifyIcon1.Visible = false;
			Application.Exit();;
		}
		//+++++++++++++++
		// Start/Stop var
		//===============
		private void lancer_lecture_boucle()
		{
			if(m_go_encore)
			{
				// A fresh buffer, then slot names, then the timer, then an immediate recalibration
				// so the limits are set as soon as reading starts.
				m_aquaero = new aquaero_Rev4();
				ecrire_name();
				timer1.Enabled=true;
				ouvrirToolStripMenuItem.Text=Resource_globale.stop;
				recal();
			}
			else
			{
				timer1.Enabled=false;
				ouvrirToolStripMenuItem.Text=Resource_globale.start;
				// Stopped state publishes placeholders instead of leaving the last readings in
				// shared memory.
				ecrire_lecture_bidon();
			}

		}
		//---------------------------
		private void ecrire_lecture_bidon()
		{
			// Slots 1 to 19 per controller, the same layout ecrire_lecture fills; the CPU slot
			// receives 1, 1, 1.
			for(int aqua=0; aqua <= m_nbaqua-1;aqua ++)
			{
				for(int i=1; i < 20; i++)
				{
					AquaeroMem.Dcl.dll_ecrire_shm(aqua, i, 1.0);
				}
			}	
			AquaeroMem.Dcl.dll_ecrire_cpu_shm(1, 1, 1);
		}
		//+++++++++++++++
		// Stop/Start
		//===============
		private void menu_stop_start(object sender, System.EventArgs e)
		{
			m_go_encore = !m_go_encore;
			// Restoring the active count and error counters lets controllers dropped after ten
			// failures be polled again.
			m_nbaquain = m_nbaqua;
			for(int i = 0;i <= m_nbaqua-1;i ++)
				pref_aqua[i].m_erreur = 0;
			lancer_lecture_boucle();
		}
		//++++++++++++++++++++
		// ecriture des names
		//====================
		private void ecrire_name()
		{
			bool ret = false;
			// Names use the same 19-slot layout as ecrire_lecture; the power slots 11 to 14 reuse
			// the fan names.
			for(int aqua = 0;aqua <= m_nbaqua-1;aqua ++)
			{
				m_aquaero.CreateStructureFromString(m_UsbHid.HidDirectReadFromDevice(aqua, ref ret));
				if (ret)
				{
					AquaeroMem.Dcl.dll_lock_shm();
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 1, "Sensor1", m_aquaero.Sensor_Name[1]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 2, "Sensor2", m_aquaero.Sensor_Name[2]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 3, "Sensor3", m_aquaero.Sensor_Name[3]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 4, "Sensor4", m_aquaero.Sensor_Name[4]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 5, "Sensor5", m_aquaero.Sensor_Name[5]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 6, "Sensor6", m_aquaero.Sensor_Name[6]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 7, "Fan1Rpm", m_aquaero.Fan_Name[1]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 8, "Fan2Rpm", m_aquaero.Fan_Name[2]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 9, "Fan3Rpm", m_aquaero.Fan_Name[3]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 10, "Fan4Rpm", m_aquaero.Fan_Name[4]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 11, "Fan1Power", m_aquaero.Fan_Name[1]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 12, "Fan2Power", m_aquaero.Fan_Name[2]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 13, "Fan3Power", m_aquaero.Fan_Name[3]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 14, "Fan4Power", m_aquaero.Fan_Name[4]);
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 15, "TBD", "TBD");
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 16, "Hours", "Time_Hours");
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 17, "Minutes", "Time_Minutes");
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 18, "Secondes", "Time_Seconds");
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 19, "FlowSensr_Name", m_aquaero.Flowsensor_Name);
					AquaeroMem.Dcl.dll_unlock_shm();
				}else
				{
					// On a failed read only slot 1's name is replaced, and this write is not
					// wrapped in the lock.
					AquaeroMem.Dcl.dll_ecrire_name_shm(aqua, 1, "Sensor1", Resource_globale.tryfail);
				}
			}
		}
		//++++++++++++++++++++
		// recalage des AQUA
		//====================
		private void recal()
		{
			bool ret = false;
			// Does nothing unless etatrecalibration is true; only entries marked valid are read.
			if(m_etatrecalibration)
			{
				// on scan les aquaeros
				for(int aqua = 0;aqua <= m_nbaqua-1;aqua ++)
				{
					if(pref_aqua[aqua].m_valide)
					{
						m_aquaero.CreateStructureFromString(m_UsbHid.HidDirectReadFromDevice(aqua, ref ret));
						if(ret)
						{
							double ta_min = 0.0;
							int eau_sonde = 0;
							eau_sonde = pref_aqua[aqua].I_ambiant;
							// Sensor values are in tenths of a degree: a reading of 243 gives
							// 24.3.
							ta_min = m_aquaero.Sensor_Temp[eau_sonde] / 10.0;
							// Example: with etatminima on and minima 25, an ambient of 24.3 is
							// raised to 25.
							if(pref_aqua[aqua].minima > ta_min && pref_aqua[aqua].etatminima)
							{
								ta_min = pref_aqua[aqua].minima;
							}

							// Starting values only; cal_min_max always overwrites both.
							int min =20;
							int max=30;
							cal_min_max(aqua, ta_min, ref min, ref max);
							eau_sonde = pref_aqua[aqua].I_eau;
							m_aquaero.Sensor_Min[eau_sonde] = min;
							m_aquaero.Sensor_Max[eau_sonde] = max;
							//
							bool etatrecalbis = pref_aqua[aqua].etatrecalbis;
							if(etatrecalbis)
							{
								eau_sonde = pref_aqua[aqua].i_eau_bis;
								m_aquaero.Sensor_Min[eau_sonde] = min;
								m_aquaero.Sensor_Max[eau_sonde] = max;
							}
							//
							string a_ecrire;
							// Only the Sensor register block is serialized and written back to the
							// device.
							a_ecrire = m_aquaero.CreateStringFromStructure(aquaero_Rev4.TransferTypeRegister.Sensor);
							m_UsbHid.HidWriteToDevice(aqua, a_ecrire);
						}
					}
				}
			}
		}
		private void cal_min_max(int aqua, double tamb, ref int min, ref int max)
		{
			double ecart = Convert.ToDouble(pref_aqua[aqua].Ecart);
			double ecart_min_max = Convert.ToDouble(pref_aqua[aqua].Ecartminmax);
			// Example: tamb 24.3, Ecart 5, Ecartminmax 3 gives min round(293) = 293 and max
			// round(323) = 323, in tenths of a degree.
			min = Convert.ToInt32((tamb + ecart) * 10);
			max = Convert.ToInt32((tamb + ecart + ecart_min_max) * 10);
			AquaeroMem.Dcl.dll_ecrire_info(aqua, min, max);
			// Integer division drops the tenths, so 293 and 323 appear as 29 and 32 in the
			// tooltip.
			notifyIcon1.Text = "Aqualite " + Convert.ToString(aqua) + " Min : " + Convert.ToString(min / 10) + " °c MAX : " + Convert.ToString(max / 10) + " °c";

		}
		private void ecrir_cpu(Object toto, EventArgs myEventArgs)
		{
			{
				int cpu_clk = 0;
				int max_clk = 0;
				AquaeroMem.Dcl.dll_ReadTemp(ref  cpu_clk, ref  max_clk);

				// The average is taken before clamping: readings 300 and 260 publish 255, 255 and
				// 280.
				int cpu_moye = (cpu_clk + max_clk) / 2;
				if (cpu_clk > 255)
				    cpu_clk = 255;
				if (max_clk > 255)
				    max_clk = 255;
				//
				AquaeroMem.Dcl.dll_ecrire_cpu_shm(cpu_clk, max_clk, cpu_moye);
			}
		}
		//++++++++++++++++++++
		// Lecture et ecriture des temperatures
		//====================
		private void ecrire_lecture(int indice, aquaero_Rev4 aquaeroData, bool simul)
		{
			// ecriture des donnees dans memoire partagee
			if(!simul)
			{
				// All 19 slots are written under one lock so a reader sees a whole set from one
				// read.
				AquaeroMem.Dcl.dll_lock_shm();
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 1, aquaeroData.Sensor_Temp[1] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 2, aquaeroData.Sensor_Temp[2] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 3, aquaeroData.Sensor_Temp[3] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 4, aquaeroData.Sensor_Temp[4] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 5, aquaeroData.Sensor_Temp[5] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 6, aquaeroData.Sensor_Temp[6] / 10.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 7, aquaeroData.Fan_RPM[1]);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 8, aquaeroData.Fan_RPM[2]);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 9, aquaeroData.Fan_RPM[3]);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 10, aquaeroData.Fan_RPM[4]);
				// Power is scaled from 0..255 to a fraction: 255 gives 1.0 and 128 about 0.502.
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 11, aquaeroData.Fan_SetPower[1] / 255.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 12, aquaeroData.Fan_SetPower[2] / 255.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 13, aquaeroData.Fan_SetPower[3] / 255.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 14, aquaeroData.Fan_SetPower[4] / 255.0);
				// Slot 15 always holds 1.0.
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 15, 1.0);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 16, aquaeroData.Time_Hours);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 17, aquaeroData.Time_Minutes);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 18, aquaeroData.Time_Seconds);
				AquaeroMem.Dcl.dll_ecrire_shm(indice, 19, aquaeroData.Flowsensor_l);
				AquaeroMem.Dcl.dll_unlock_shm();
			}
			// gerer l'arret si le ventilateur est en dessous de la consigne
			if(pref_aqua[indice].m_stopPC)
			{
				if(aquaeroData.Fan_RPM[pref_aqua[indice].m_ifan] <= pref_aqua[indice].m_fanrpm)
				{
					pref_aqua[indice].m_cptstop += 1;
					// Tested with equality, so while the fan stays low the counter climbs past 3
					// and the question is not repeated until a normal reading resets it.
					if(pref_aqua[indice].m_cptstop == 3)
					{
						AquaeroMem.Dcl.dll_ecrire_info(indice, 1, 0);
						DialogResult dr = DialogResult.No;
						dr = MessageBox.Show(Resource_globale.stopPC, "Aqualite",MessageBoxButtons.YesNo);
						if(dr == DialogResult.Yes)
						{
							AquaeroMem.Dcl.dll_cmd_shut();
						}
						else
						{
							// Answering no turns the watch off for this controller until the
							// preferences are reloaded.
							pref_aqua[indice].m_cptstop = 0;
							pref_aqua[indice].m_stopPC = false;
						}
					}
				}else
				{
					pref_aqua[indice].m_cptstop = 0;
				}
			}
		}
		//+++++++++++++++++++
		//  boucle
		//===================
		private void b_go_boucle(Object sender, EventArgs e)
		{   
			if(m_go_encore)
			{
				bool ret = false;
				bool simul = false;
				// With m_recalibrage at 0 the countdown goes below zero and never meets 0 again,
				// so periodic recalibration does not occur.
				m_boucle --;
				if(m_boucle == 0)
				{
					// Reload the countdown; m_recalibrage is already a tick count.
					m_boucle = m_recalibrage;
					recal();
				}
				// on scan les aquaeros
				for(int aqua = 0;aqua <= m_nbaqua-1;aqua ++)
				{
					// A controller is still read at 10 failures; an eleventh failure takes it past
					// the limit and it is skipped from then on.
					if(pref_aqua[aqua].m_erreur <= 10)
					{
						m_aquaero.CreateStructureFromString(m_UsbHid.HidDirectReadFromDevice(aqua, ref ret));
						if(ret)
						{
							// ecriture des donnees dans memoire partagee.
							ecrire_lecture(aqua, m_aquaero, simul);

						}else
						{
							pref_aqua[aqua].m_erreur += 1;
							AquaeroMem.Dcl.dll_ecrire_info(aqua, 2, pref_aqua[aqua].m_erreur);
							notifyIcon1.Text = Resource_globale.tryfail + Resource_globale.try_num + Convert.ToString(pref_aqua[aqua].m_erreur) + "/10";

							// At the fifth failure the USB device is restarted if etatrestart_aqua
							// is set; at the tenth the controller leaves the active count.
							if(pref_aqua[aqua].m_erreur == 5)
							{
							    if (m_etatrestart_aqua)
							        run_usb(aqua);
							}else if(pref_aqua[aqua].m_erreur == 10)
							{
								m_nbaquain --;
								// Once every configured controller has reached ten failures,
								// reading stops and placeholders are written before the message
								// appears.
								if(m_nbaquain == 0)
								{
									m_go_encore=false;
									lancer_lecture_boucle();
								}
								MessageBox.Show(Resource_globale.tryfail, "Aqualite");
							}
						}
					}
				}
			}
		}

        protected override void WndProc(ref Message m)
        {
            // Only the message id from m_ss is handled here; every message still reaches
            // base.WndProc.
            if (m.Msg == m_ss.registrer)
            {
                if ((int)m.LParam == 1)
                {
                    System.Console.Beep(1200, 100);
                    load_propertie();
                    // lancer_lecture_boucle re-enables timer1 if reading is on; timer1.Interval
                    // keeps the value set in main_load.
                    timer1.Enabled = false;
                    if (m_conf.ValueExists("i_cpu"))
                    {
                        m_Timer_cpu.Interval = System.Convert.ToInt32(m_conf.GetValue("i_cpu"));
                    }
                    else
                    {
                        m_Timer_cpu.Interval = 1000;
                    }
                    if (m_conf.ValueExists("i_cpuRun"))
                    {
                        m_cpu_run = System.Convert.ToBoolean(m_conf.GetValue("i_cpuRun"));
                    }
                    m_Timer_cpu.Enabled = m_cpu_run;
                    lancer_lecture_boucle();
                }
                else if ((int)m.LParam == 2)
                {
                    System.Console.Beep(1200, 100);
                    // Restarts the countdown so the next periodic recal is a full period after
                    // this one.
                    m_boucle = m_recalibrage;
                    recal();
                }
                else if ((int)m.LParam == 3)
                {
                    System.Console.Beep(1200, 100);
                    // Set to true and then toggled by menu_stop_start, so code 3 stops reading;
                    // code 4 does the reverse and starts it.
                    m_go_encore = true;
                    menu_stop_start(null, null);
                }
                else if ((int)m.LParam == 4)
                {
                    System.Console.Beep(1200, 100);
                    m_go_encore = false;
                    menu_stop_start(null, null);
                }
                else
                {
                    // Any other code only gives a lower beep.
                    System.Console.Beep(800, 100);
                }
            }
            base.WndProc(ref m);
        }
	}
}

/*
 * Runs a settings form for one or more devices found over USB HID, backed by an INI file read
 * through Ayende.Configuration and by a named shared-memory area reached through Dcl. On load it
 * opens the shared memory, reads the INI, builds one tab per device or INI section plus a grid of
 * sensor labels, then fills the controls. Per-device values live in INI sections named AquaN:
 * tab_selected loads them into one shared set of controls, tab_desel stores them back, and apply
 * writes the global keys and the current tab to disk, then sends a numeric message through
 * sendmsg. A timer repeatedly calls affiche_sensor, which reads values, names and status from the
 * shared memory under a lock and formats them into labels. Buttons hand restart patterns to the
 * USB layer through cnx_aqua_fault, and a second timer shows CPU temperatures.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Ayende;
using AquaeroMem;
using MivoTix;
using MivoTix.UsbHid;
using sendmsg;

namespace preference {
public class preference : System.Windows.Forms.Form {

 
   //plusieurs onglets pour la gestion de plusieurs Aqua      

  private struct data
    {
     /// <summary>
     /// One row of the sensor grid, holding the user-name, factory-name and value labels; pref_load
     /// creates the rows and affiche_sensor fills them.
     /// </summary>
     public Label nom_sensor;
     public Label nomusine_sensor;    
     public Label val_sensor;
    }
 

    /// <summary>
    /// Whole INI content, null until pref_load reads the file; every save goes through apply, which
    /// rewrites the file from it.
    /// </summary>
    Ayende.Configuration m_conf ;
    sendmsg.sendmsg m_ss;
    /// <summary>
    /// True only when the shared memory opened; every Dcl read is guarded by it, and the path label
    /// shows a failure text otherwise.
    /// </summary>
    bool m_shm_ok;
    MivoTix.UsbHid.HidControl m_UsbHid;  
    /// <summary>
    /// Tab count: the larger of the HID device count and the number of consecutive AquaN sections
    /// in the INI, the latter capped at three.
    /// </summary>
    public int m_nbaqua;
    private System.Windows.Forms.TabPage[] tabs;
    /// <summary>
    /// Bare file name until pref_load prefixes it with the directory read from shared memory; if
    /// the memory does not open it stays relative to the working directory.
    /// </summary>
    String m_file = "Aqualite.ini"; 

    /// <summary>
    /// Indexed by sensor channel 1 to 19; entry 0 keeps default null labels, so every loop over it
    /// starts at 1.
    /// </summary>
    data[]  data_lu; 
    /// <summary>
    /// When true, the next affiche_sensor also reads sensor names; it starts true and tab_selected
    /// sets it again.
    /// </summary>
    bool lire_noms=true;
 /// <summary>
 /// Drives ecrir_cpu with an interval in milliseconds taken from i_cpu at load.
 /// </summary>
 System.Windows.Forms.Timer m_Timer_cpu = new System.Windows.Forms.Timer();

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown numericUpDown1;
    private System.Windows.Forms.Button button_ok;
    private System.Windows.Forms.Button button_cancel;
    private System.Windows.Forms.NumericUpDown m_periode_recal;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown i_amb;
    private System.Windows.Forms.NumericUpDown i_eau;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown ecart;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label val_sonde1;
    private System.Windows.Forms.Label val_sonde2;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label res_recall;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.NumericUpDown ecartminmax;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label pid;
    private System.Windows.Forms.CheckBox restart_aqua;
    private System.Windows.Forms.ToolTip toolTip_pref;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.NumericUpDown i_eau_bis;
    private System.Windows.Forms.Label val_sonde3;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.CheckBox second_active;
    private System.Windows.Forms.Button restart_b;
    private System.Windows.Forms.Button enableb;
    private System.Windows.Forms.Button startb;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.ComboBox Langage;
    private System.Windows.Forms.CheckBox stopPC;
    private System.Windows.Forms.NumericUpDown i_fan;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.NumericUpDown Fanrpm;
    private System.Windows.Forms.Label val_sonde4;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.CheckBox recal_active;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.Button button3;
    private System.Windows.Forms.Button button4;
    private System.Windows.Forms.Label label_path;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.Label label_stataqua;
    private System.Windows.Forms.GroupBox groupBox6;
    private System.Windows.Forms.Button button_all_aqua;
    private System.Windows.Forms.GroupBox groupBox7;
    private System.Windows.Forms.Label cpu;
    private System.Windows.Forms.Label cpu1;
    private System.Windows.Forms.Label cpu0;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.NumericUpDown i_cpu;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.CheckBox checkCPU;
    private System.Windows.Forms.Button Stop;
    private System.Windows.Forms.Button Start;
    private System.Windows.Forms.NumericUpDown minima;
    private System.Windows.Forms.CheckBox checkminima;


//--------------------------------------------------------------------



    public preference() {
        InitializeComponent();
        m_ss = new sendmsg.sendmsg();
    }

//charge la shm
//-------------------  

  
    void pref_load(object sender, System.EventArgs e)
    {
     StreamReader ssr;
     string tab;
 
  try
   {    
   // Any exception from the native open is treated the same as a false return, so the form still
   // runs without shared memory.
   m_shm_ok=Dcl.dll_ouvrir_shm("AquaeroSensors2");
   }
   catch
   {
    m_shm_ok=false;
   }
   if(m_shm_ok)
   {
    // Stores this window's handle in the shared memory, cast through int to UInt32.
    Dcl.dll_ecrire_hwnd_shm((UInt32)(int)this.Handle);  
    // The builder, with capacity 255, is overwritten by the native call with a directory; the INI
    // name is then appended after a backslash, so directory D gives D\Aqualite.ini.
    StringBuilder ret = new StringBuilder("ABC",255);
    Dcl.dll_lire_path_shm(ref ret);
    m_file=ret.ToString()+"\\"+m_file;
    label_path.Text=m_file;
   }
   else
   label_path.Text=Resource_globale.Lecturefail;

  // Without the INI the controls cannot be filled, so the application exits; the return is still
  // needed because Application.Exit comes back to this method.
  if(File.Exists(m_file))
  {
   // lecture du ini
   ssr = new StreamReader(m_file);      
   m_conf= new Configuration(ssr);
   ssr.Close();
   }
   else
   {
    MessageBox.Show("pas de fichier ini");
    Application.Exit();
    return;
   }
    
   //recherche des aqualite
    timer1.Enabled=false;
    m_UsbHid = new MivoTix.UsbHid.HidControl();
    Controls.Add(m_UsbHid);
    // Only this one product identifier is searched; after HidInit, DeviceArray gives the device
    // count for the tabs and the device paths read in load_tab.
    m_UsbHid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
    m_UsbHid.HidInit();

   // Mono selects the first tab page as it is added, which runs load_tab and so affiche_sensor:
   // the sensor labels are made before the tabs.
   //lecture des sensors
   data_lu = new data[20];	 
    string lb="";
   // Rows sit 18 pixels apart, with the value at x=4, user name at x=45 and factory name at x=130,
   // so channel 5 is at y=90. Names are the channel digits alone or with a U or V prefix, so each
   // of the 57 labels has its own name, and each value label shows its channel number until read.
   for ( int i=1;i<20;i++)
   {
    this.data_lu[i].nom_sensor = new System.Windows.Forms.Label(); 
    this.data_lu[i].nomusine_sensor = new System.Windows.Forms.Label();     
    this.data_lu[i].val_sensor = new System.Windows.Forms.Label();

    lb =Convert.ToString(i);
    this.data_lu[i].nom_sensor.Name=lb;
    this.data_lu[i].nomusine_sensor.Name="U"+lb;
    this.data_lu[i].val_sensor.Name="V"+lb;
     
    this.data_lu[i].nom_sensor.Text="";
    this.data_lu[i].nomusine_sensor.Text="";
    this.data_lu[i].val_sensor.Text=lb;
     
    this.data_lu[i].nom_sensor.AutoSize= true;
    this.data_lu[i].nomusine_sensor.AutoSize= true;
    this.data_lu[i].val_sensor.AutoSize=true;
     
    this.data_lu[i].val_sensor.Location = new System.Drawing.Point(4,i*18);
    this.data_lu[i].nom_sensor.Location = new System.Drawing.Point(45,i*18);
    this.data_lu[i].nomusine_sensor.Location = new System.Drawing.Point(130,i*18);

    this.data_lu[i].val_sensor.Height=13;
    this.data_lu[i].nom_sensor.Height=13;
    this.data_lu[i].nomusine_sensor.Height=13;

    groupBox3.Controls.Add(data_lu[i].nom_sensor);
    groupBox3.Controls.Add(data_lu[i].nomusine_sensor);
    groupBox3.Controls.Add(data_lu[i].val_sensor);
   }
 	

   //création des des tabs pour chaque Aqualite
    m_nbaqua =m_UsbHid.DeviceArray.Count;
    int nbaqini =0;   
   // Counts AquaN sections from Aqua0 upward and stops at the first gap, so Aqua0 and Aqua2
   // without Aqua1 count as one.
   for (int i = 0; i < 3; i++)
   {
    tab = "Aqua" + Convert.ToString(i);
    if (!m_conf.KeyExists(tab))
    {
     break;
    }
    nbaqini++;
   }         
   // Example: two HID devices and three INI sections give three tabs; the third has INI values but
   // no device path for load_tab.
   if( m_nbaqua < nbaqini)
   m_nbaqua=nbaqini;

   tabs = new System.Windows.Forms.TabPage[m_nbaqua];
   for (int i = 0; i < m_nbaqua; i++)
   {
    // Tab names carry a space on each side; only the tab index, not the name, links a tab to its
    // AquaN section.
    tab = " Aqua" + Convert.ToString(i)+" ";
    this.tabs[i] = new System.Windows.Forms.TabPage();    
    this.tabControl1.Controls.Add(this.tabs[i]);
    this.tabs[i].Name=tab;
    this.tabs[i].Text = tab;
    this.tabs[i].UseVisualStyleBackColor = true;
    this.tabs[i].BackColor = System.Drawing.SystemColors.Control;
   
   }
   //remplissage des formulaires onglet global
   this.numericUpDown1.Value = Convert.ToInt32(m_conf.GetValue("periode"));
   this.m_periode_recal.Value = Convert.ToInt32(m_conf.GetValue("recalibrage"));
   this.recal_active.Checked = Convert.ToBoolean(m_conf.GetValue("etatrecalibration"));
   this.restart_aqua.Checked = Convert.ToBoolean(m_conf.GetValue("etatrestart_aqua"));
   
   //cpu
 if(m_conf.ValueExists("i_cpu"))
   this.i_cpu.Value = Convert.ToInt32(m_conf.GetValue("i_cpu"));
 if(m_conf.ValueExists("i_cpuRun"))
   this.checkCPU.Checked = Convert.ToBoolean(m_conf.GetValue("i_cpuRun"));

   m_Timer_cpu.Tick+=new EventHandler(ecrir_cpu);
   // The interval and enabled state are set here only; later edits to i_cpu or checkCPU are saved
   // by apply but reach this timer on the next load.
   m_Timer_cpu.Interval = System.Convert.ToInt32(i_cpu.Value);
   if(checkCPU.Checked)
    m_Timer_cpu.Enabled = true;
   // Fills the first tab's controls; later tab changes go through tab_selected.
   load_tab(0);

   // A stored language of -1 picks by the current UI culture; any other value is used as the combo
   // index.
   change_langue(Convert.ToInt32(m_conf.GetValue("langage")));
   set_localized();

   // change_lang is subscribed only after the language has been set from the INI file, so that
   // initial selection does not trigger it. set_localized has subscribed it already; it is
   // removed first so that it is subscribed once.
   this.Langage.SelectedValueChanged -= new EventHandler(change_lang);
   this.Langage.SelectedValueChanged += new EventHandler(change_lang);

   tabControl1.SelectedIndex =0;

   // periode is in tenths of a second: the default 10 gives a 1000 ms refresh and the maximum
   // 36000 gives one hour.
   timer1.Interval =  Convert.ToInt32(m_conf.GetValue("periode"))*100;
   timer1.Enabled= true;
  }

  //on vient de sélectionner un nouveau onglet
  //-----------------------------------------------------------

  void load_tab(int tab)
  {   
   // Fills the shared controls from section AquaN; when the section is missing the controls keep
   // the previous tab's values, and the sensor display is refreshed either way.
   string aqua = "Aqua"+Convert.ToString(tab);
   if(m_conf.KeyExists(aqua)) //si on a déja des valeurs enregistrées
   {
     this.pid.Text = m_conf.GetValue(aqua,"Pid_hid");
     // SRU marks an unset identifier; if a device exists at this index its path is cut down:
     // \\?\hid#vid_x&pid_y#7&abc#{guid} loses everything from #{, then everything before hid, and
     // # becomes backslash, giving hid\vid_x&pid_y\7&abc. Both markers must be present, since
     // IndexOf gives -1 otherwise and Remove or Substring throws.
     if(pid.Text =="SRU")
     {
      if(tab < m_UsbHid.DeviceArray.Count)
       {   
         string Dev_ = m_UsbHid.DeviceArray[tab].DevicePathName;     
         int n; string sSearch = @"#{";
         n = Dev_.IndexOf(sSearch);
         Dev_ = Dev_.Remove(n);
         sSearch = @"hid";
         n = Dev_.IndexOf(sSearch);
         Dev_ = Dev_.Substring(n);
         Dev_ = Dev_.Replace("#","\\");
         pid.Text= Dev_;
       }
     }
     // A stored value outside a control's Minimum and Maximum makes the assignment throw; these
     // key names must match those written by save_tab.
     this.i_amb.Value = Convert.ToInt32(m_conf.GetValue(aqua,"I_ambiant"));
     this.i_eau.Value = Convert.ToInt32(m_conf.GetValue(aqua,"I_eau"));
     this.ecart.Value = Convert.ToInt32(m_conf.GetValue(aqua,"Ecart"));
     this.ecartminmax.Value = Convert.ToInt32(m_conf.GetValue(aqua,"Ecartminmax"));
     this.stopPC.Checked= Convert.ToBoolean(m_conf.GetValue(aqua,"StopPC"));
     this.i_fan.Value = Convert.ToInt32(m_conf.GetValue(aqua,"I_fan"));
     this.Fanrpm.Value = Convert.ToInt32(m_conf.GetValue(aqua,"fanrpm"));
     this.i_eau_bis.Value = Convert.ToInt32(m_conf.GetValue(aqua,"i_eau_bis"));
     this.second_active.Checked = Convert.ToBoolean(m_conf.GetValue(aqua,"etatrecalbis"));
     i_eau_bis.Enabled= second_active.Checked;

    // etatminima and minima may be absent from a section, so a missing value falls back to
    // unchecked and 5 instead of failing the load.
    try
    {
     checkminima.Checked =Convert.ToBoolean(m_conf.GetValue(aqua,"etatminima"));
    }
    catch(Ayende.Exceptions.ValueDoesntExistException)
    {
     checkminima.Checked=false;
    }
    try
    {
    minima.Value = Convert.ToInt32(m_conf.GetValue(aqua,"minima"));
    }
    catch(Ayende.Exceptions.ValueDoesntExistException)
    {
      minima.Value=5;
    }
    minima.Enabled= checkminima.Checked;
   }
   affiche_sensor(tab,false);
  }


 //sauvegarde des valeurs d'un tab
 //----------------------------------
 void save_tab(int tab)
 {     
  // Writes the shared controls into section AquaN; it must run before the controls are reloaded
  // for another tab. Pid_hid stores the displayed text, so once saved, a path derived in load_tab
  // replaces SRU in the INI.
  string aqua = "Aqua"+Convert.ToString(tab);

  m_conf.SetValue(aqua,"I_ambiant",Convert.ToString(i_amb.Value));
  m_conf.SetValue(aqua,"I_eau",Convert.ToString(i_eau.Value));
  m_conf.SetValue(aqua,"Ecart",Convert.ToString(ecart.Value));
  m_conf.SetValue(aqua,"Ecartminmax",Convert.ToString(ecartminmax.Value));
  m_conf.SetValue(aqua,"Pid_hid",pid.Text );
  m_conf.SetValue(aqua,"etatrecalbis",Convert.ToString(second_active.Checked));
  m_conf.SetValue(aqua,"i_eau_bis",Convert.ToString(i_eau_bis.Value));
  m_conf.SetValue(aqua,"StopPC",Convert.ToString(stopPC.Checked));
  m_conf.SetValue(aqua,"I_fan",Convert.ToString(i_fan.Value));
  m_conf.SetValue(aqua,"fanrpm",Convert.ToString(Fanrpm.Value));
  m_conf.SetValue(aqua,"etatminima",Convert.ToString(checkminima.Checked)); 
  m_conf.SetValue(aqua,"minima",Convert.ToString(minima.Value)); 
 }
  
  /// <summary>
  /// Runs when the user picks a language: switches the thread UI culture, then reapplies resources.
  /// </summary>
  void change_lang(Object sender, System.EventArgs e)
  {
   change_langue(Langage.SelectedIndex); 
   set_localized();
  }
  

  // gestion des deux langages
  //-----------------------------
  void change_langue(int lang)
  {  
   // Index 0 means English and any other index French; for example, -1 on a system whose UI
   // language is en selects index 0. The culture is set on the current thread, which
   // ApplyResources in set_localized reads.
   CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
   if (lang == -1) 
   {
    if(ci.TwoLetterISOLanguageName == "en")
     Langage.SelectedIndex=0;
    else
     Langage.SelectedIndex=1;
   } 
   else
    Langage.SelectedIndex=lang;

   if(Langage.SelectedIndex == 0)
   {
    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
   }
   else
    Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
  }


  // gestion de la localisation  
  void set_localized()
  {
   // Reapplies localized text and layout to the listed controls from the form's resources, with
   // layout suspended so the controls are laid out once at the end.
   groupBox1.SuspendLayout();
   groupBox2.SuspendLayout();
   groupBox4.SuspendLayout();
   groupBox7.SuspendLayout();
   this.SuspendLayout();

    ComponentResourceManager resources = new ComponentResourceManager(typeof(preference));

    resources.ApplyResources(this.label1, "label1");
    resources.ApplyResources(this.label2, "label2");
    resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
    resources.ApplyResources(this.button_ok, "button_ok");
    resources.ApplyResources(this.button_cancel, "button_cancel");
    resources.ApplyResources(this.m_periode_recal, "m_periode_recal");
    resources.ApplyResources(this.label3, "label3");
    resources.ApplyResources(this.i_amb, "i_amb");
    resources.ApplyResources(this.i_eau, "i_eau");
    resources.ApplyResources(this.label5, "label5");
    resources.ApplyResources(this.ecart, "ecart");
    resources.ApplyResources(this.label7, "label7");
    resources.ApplyResources(this.label10, "label10");
    resources.ApplyResources(this.label8, "label8");
    resources.ApplyResources(this.label6, "label6");
    resources.ApplyResources(this.recal_active, "recal_active");
    resources.ApplyResources(this.label4, "label4");
    resources.ApplyResources(this.ecartminmax, "ecartminmax");
    resources.ApplyResources(this.label13, "label13");
    resources.ApplyResources(this.label9, "label9");
    resources.ApplyResources(this.restart_aqua, "restart_aqua");
    resources.ApplyResources(this.button1, "button1");

    resources.ApplyResources(this.groupBox1, "groupBox1");
    resources.ApplyResources(this.groupBox2, "groupBox2");
    resources.ApplyResources(this.groupBox4, "groupBox4");
    resources.ApplyResources(this.groupBox5, "groupBox5");
    resources.ApplyResources(this.Langage, "Langage");
    // $this is the form's own resource entry, such as its title, in the current culture.
    resources.ApplyResources(this, "$this");
    resources.ApplyResources(this.label11, "label11");
    resources.ApplyResources(this.label14, "label14");
    resources.ApplyResources(this.second_active, "second_active");
    resources.ApplyResources(this.stopPC, "stopPC");
    resources.ApplyResources(this.label12, "label12");
    // label_path gets no resources here; it keeps the INI path when shared memory opened,
    // otherwise its failure text is set again in the new language.
    if(!m_shm_ok)
     label_path.Text =Resource_globale.Lecturefail;
    resources.ApplyResources(this.button3, "button3");
    resources.ApplyResources(this.button2, "button2");
    resources.ApplyResources(this.button4, "button4");
    resources.ApplyResources(this.label15, "label15");
    resources.ApplyResources(this.checkminima, "checkminima");
    resources.ApplyResources(this.minima, "minima");

    // The handler is detached while the items are replaced, so the insert, remove and reselect
    // steps do not call change_lang again. With items E and F: insert e at 0 gives e,E,F; remove
    // at 1 gives e,F; insert f at 1 gives e,f,F; remove at 2 gives e,f.
    this.Langage.SelectedValueChanged -= new EventHandler(change_lang);
    // Kept because replacing the items can change the selection.
    int indlang =Langage.SelectedIndex;
    Langage.Items.Insert(0,resources.GetString("Langage.Items"));
    Langage.Items.RemoveAt(1);
    Langage.Items.Insert(1,resources.GetString("Langage.Items1"));
    Langage.Items.RemoveAt(2); 
    Langage.SelectedIndex =indlang;
    Langage.SelectedValueChanged += new System.EventHandler(this.change_lang);

    this.toolTip_pref.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
    this.toolTip_pref.SetToolTip(this.recal_active, resources.GetString("recal_active.ToolTip")); 
    this.toolTip_pref.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));  
    this.toolTip_pref.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
    this.toolTip_pref.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
    this.toolTip_pref.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));  
    this.toolTip_pref.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
    this.toolTip_pref.SetToolTip(this.restart_aqua,resources.GetString("restart_aqua.ToolTip")); 
    this.toolTip_pref.SetToolTip(this.label14,resources.GetString("label14.ToolTip")); 
    this.toolTip_pref.SetToolTip(this.second_active,resources.GetString("second_active.ToolTip"));    

   groupBox1.ResumeLayout(false);
   groupBox1.PerformLayout();
   groupBox2.ResumeLayout(false);
   groupBox2.PerformLayout();
   groupBox4.ResumeLayout(false);
   groupBox4.PerformLayout();
   groupBox7.ResumeLayout(false);
   groupBox7.PerformLayout();
   this.ResumeLayout(false);
   this.PerformLayout();
  }

   void menu_apropos(object sender, System.EventArgs e)
   {
     // Shown modally and disposed once it closes.
     AboutBox1 f = new AboutBox1();
     f.ShowDialog();
     f.Dispose();
   }



 //fonctions boutons
 //-----------------------------
  void b_recal(object sender, System.EventArgs e) { m_ss.send(2); }

  /// <summary>
  /// Stops the refresh timer and closes the shared memory before saving; apply re-enables timer1
  /// just before Close runs.
  /// </summary>
  void b_sauvegarde(object sender, System.EventArgs e) 
  { 
    timer1.Enabled=false;
    Dcl.dll_fermer_shm();
    apply();
    Close(); 
   
  }

  void b_apply(object sender, System.EventArgs e) 
  { 
   apply();
  }

  /// <summary>
  /// b_stop, b_start and b_quit only pass codes 3, 4 and 5 to sendmsg; apply sends 1, b_cancel 0
  /// and b_recal 2.
  /// </summary>
  void b_stop(object sender, System.EventArgs e) { m_ss.send(3); }

  void b_start(object sender, System.EventArgs e) { m_ss.send(4); }

  void b_quit(object sender, System.EventArgs e) { m_ss.send(5); }

  //sauvegarde de l'ini
   void apply()
   {
    // The current tab is saved here because other tabs were saved when deselected; the global keys
    // follow, with prefsaved always written as true.
    this.save_tab(tabControl1.SelectedIndex); 
    m_conf.SetValue("periode",Convert.ToString(numericUpDown1.Value));
    m_conf.SetValue("recalibrage",Convert.ToString(m_periode_recal.Value));
    m_conf.SetValue("etatrecalibration",Convert.ToString(recal_active.Checked));
    m_conf.SetValue("etatrestart_aqua",Convert.ToString(restart_aqua.Checked));
    m_conf.SetValue("langage",Convert.ToString(Langage.SelectedIndex));
    m_conf.SetValue("prefsaved",Convert.ToString(true));
    m_conf.SetValue("i_cpu",Convert.ToString(i_cpu.Value));
    m_conf.SetValue("i_cpuRun",Convert.ToString(checkCPU.Checked));

    // The file is overwritten whole from m_conf; without shared memory m_file is the bare name in
    // the working directory.
    StreamWriter ssr = new StreamWriter(m_file);
    m_conf.Save(ssr);
    ssr.Close();
    // The message goes out only after the writer is closed and the file is complete.
    m_ss.send(1);
    timer1.Enabled=false;
    // Disabling, then enabling restarts the timer, so the new period counts from now.
    timer1.Interval =  Convert.ToInt32(m_conf.GetValue("periode"))*100;
    timer1.Enabled= true;

   }

  /// <summary>
  /// Discards unsaved edits: nothing is written, code 0 is sent and the shared memory closed before
  /// the form closes.
  /// </summary>
  void b_cancel(object sender, System.EventArgs e)
  {
   timer1.Enabled=false;
   m_ss.send(0);
   Dcl.dll_fermer_shm();
   Close();
  }


//--------------------------------------------------------------
//affichage des valeurs
void show_info(Object sender, System.EventArgs e)
{
  // Bound to value changes of i_amb, i_eau, ecart and ecartminmax, while show_info_bis is bound to
  // timer1 ticks; both redraw the selected tab.
  affiche_sensor(tabControl1.SelectedIndex,false);
}

void show_info_bis(Object sender, System.EventArgs e)
{
  affiche_sensor(tabControl1.SelectedIndex,false);
}

//affichage des cpu
//--------------------------
void ecrir_cpu(Object toto, System.EventArgs myEventArgs)
{  
   // Without shared memory all three labels show 0°c.
   int cpu =0;int cpu0=0; int cpu1=0;
   if(m_shm_ok)
    Dcl.dll_lire_cpu_shm(ref cpu0,ref cpu1,ref cpu);
  this.cpu0.Text = Convert.ToString(cpu0)+"°c";
  this.cpu1.Text = Convert.ToString(cpu1)+"°c";
  this.cpu.Text =  Convert.ToString(cpu)+"°c";
}


//affiche les sensors
//----------------------
 void affiche_sensor(int indice, bool test)
 {
  string text=""; 
  double data_sone =0; double data_eau=0;
  // Any tab but the selected one is ignored, so only visible data is drawn; with test set,
  // placeholders are shown and nothing is read.
  if(indice != tabControl1.SelectedIndex) return;

 if(test)
 {
  val_sonde1.Text = "? °c";
  val_sonde2.Text = "? °c";
  val_sonde3.Text = "? °c";
  res_recall.Text=Resource_globale.tryfail ;

 return;
 }


  // The two name buffers (user and factory name) hold up to 11 characters each.
  StringBuilder nom = null;
  StringBuilder nomusine = null;
  int status=0; int cpl=0;

  if (m_shm_ok)
 {
   // Channels 1 to 19 and the status are copied while the lock is held, and all formatting happens
   // after unlocking.
   double[] data_temp = new double[20]; 
   Dcl.dll_lock_shm();
   for (int j =1;j<20;j++)
    {    
      data_temp[j]=0;
      Dcl.dll_lire_shm(indice,j,ref data_temp[j]);
      // Sensor names are read only once after a tab is selected (lire_noms is reset in
      // tab_selected), not on every timer tick.
      if(lire_noms)
      {
       nom = new StringBuilder("ABC",11);  
       nomusine = new StringBuilder("ABC",11);  
       Dcl.dll_lire_name_shm(indice,j,ref nomusine, ref nom);
       data_lu[j].nom_sensor.Text = " : "+nom.ToString();
       data_lu[j].nomusine_sensor.Text = " : "+nomusine.ToString();
      }
     }
	
   Dcl.dll_lire_info(indice,ref status,ref cpl);
   Dcl.dll_unlock_shm();
   affiche_etat(status,cpl);

    // Channels 1 to 6 show as °c, channels 11 to 14 as a fraction times 100 rounded to a percent
    // (0.456 gives 46 %), and the others as the raw number.
    for (int j =1;j<20;j++)
     {  
      if(j<7)    
       text= Convert.ToString(data_temp[j])+ " °c";
      else 
      {
       if((j>10) & (j<15))
       {
           int temp = Convert.ToInt32(data_temp[j]*100);
           text= Convert.ToString(temp) + " %";
       }     
       else
          text= Convert.ToString(data_temp[j]); 
      }
     // Channel 15 is skipped, so its label keeps its own text.
     if (j != 15)
      data_lu[j].val_sensor.Text = text;
    }
   }
   else
    data_lu[1].nom_sensor.Text="?";


   // Cleared even without shared memory, so names are not re-read until the next tab selection.
   lire_noms=false;
   if (m_shm_ok)
   {  //affiche les fan
    // Fan n is read from channel n+6, so fans 1 to 4 map to channels 7 to 10.
    Dcl.dll_lire_shm(indice,Convert.ToInt32(i_fan.Value)+6,ref data_eau);
    val_sonde4.Text =  Convert.ToString(data_eau) + " RPM";
   //affiche les valeurs selectionnees
    Dcl.dll_lire_shm(indice,Convert.ToInt32(i_amb.Value),ref data_sone);
    val_sonde1.Text =  Convert.ToString(data_sone) + " °c";
   
    Dcl.dll_lire_shm(indice,Convert.ToInt32(i_eau.Value),ref data_eau);
    val_sonde2.Text =  Convert.ToString(data_eau) + " °c";
   
    Dcl.dll_lire_shm(indice,Convert.ToInt32(i_eau_bis.Value),ref data_eau);
    val_sonde3.Text =  Convert.ToString(data_eau) + " °c";
   } 
   //calcule les seuils
   string res; string mamax;
  
   // Min is ambient plus ecart and MAX adds ecartminmax: ambient 25 with 5 and 5 gives Min 30 and
   // MAX 35. Without shared memory the ambient counts as 0.
   double na = Convert.ToDouble(ecart.Value);
   double max =Convert.ToDouble(ecartminmax.Value);

   res  = Convert.ToString(data_sone+na);
   mamax  = Convert.ToString(data_sone + na +max);

   res_recall.Text="Min : "+res+" °c   MAX : "+mamax+"°c";

}
 
 /// <summary>
 /// A status above 15 is shown as two values in tenths with integer division: status 305 and cpl
 /// 420 give Min 30 and MAX 42. Status 2 shows attempt cpl out of 10, status 1 the stop text, and
 /// any other value leaves the label unchanged.
 /// </summary>
 void affiche_etat(int etat, int cpl)
 {
  if(etat >15)
   label_stataqua.Text=" Min : "+Convert.ToString(etat/10)+" °c MAX : "+Convert.ToString(cpl/10)+ " °c";

  if(etat ==2)
   label_stataqua.Text=Resource_globale.tryfail +Resource_globale.try_num
                                      + Convert.ToString(cpl) + "/10";

   if(etat ==1)
   label_stataqua.Text=Resource_globale.stopPC ;
 
 }


// reset le champ PID
void  reset_pid(Object sender, System.EventArgs e)
{
 // SRU is the marker that load_tab replaces with a device path and that cnx_aqua_fault refuses.
 pid.Text = "SRU";
}

//active la 2eme entrée
void  active_eau_bis(Object sender, EventArgs e)
{
    i_eau_bis.Enabled =second_active.Checked;
}
//active la vitesse minimum des fans
void  chactiveminima(Object sender, EventArgs e)
{
    minima.Enabled =checkminima.Checked;
}


//-------------------------------------------------------
//fonctions du menu
//--------------------------------------------------------

void tab_selected(Object sender, System.Windows.Forms.TabControlEventArgs e)
{ 
// Names are re-read for the newly selected tab before its section is loaded.
lire_noms=true;
 load_tab(tabControl1.SelectedIndex);
}

void tab_desel(Object sender, System.Windows.Forms.TabControlEventArgs e)
{
 // Stores the controls under the section for SelectedIndex, which must still name the tab being
 // left for the values to land in the right section.
 save_tab(tabControl1.SelectedIndex);

}

//-------------------------------------------------------------
//restart aqualite fault
//ne démarre plus
string get_pid()
{
  // Cuts the pid text at its last backslash and appends *: hid\vid_x&pid_y\7&abc gives
  // hid\vid_x&pid_y*. Text without a backslash, such as SRU, is returned unchanged.
  string Dev_ =pid.Text;
      int n;string sSearch;
        sSearch = @"\";
     n = Dev_.LastIndexOf(sSearch);
     if(n < 0)
      return(Dev_);
     Dev_ = Dev_.Remove(n);
     Dev_ += "*";
 return(Dev_);
}


void  restart_All_click(Object sender, EventArgs e)
{
 // A fixed pattern with wildcards on both sides, not taken from the selected tab's identifier.
 cnx_aqua_fault(-1,"*VID_0C70*");
}


//restart si en erreur
void  restart_click(Object sender, EventArgs e)
{
     string Dev_ =get_pid();
     // The same pattern as enable_click with hid turned into usb: hid\vid_x&pid_y* becomes
     // usb\vid_x&pid_y*.
     Dev_ = Dev_.Replace("hid","usb");
    cnx_aqua_fault(tabControl1.SelectedIndex,Dev_);
}


//active une Aqualite si elle a déja été reconnue
void enable_click(Object sender, EventArgs e)
{
    string Dev_ =get_pid();
    cnx_aqua_fault(tabControl1.SelectedIndex,Dev_);
}

//démmarre une aqualite en mode secours
void start_click(Object sender, EventArgs e)
{
    // A fixed pattern that does not use the stored identifier, so this works even while pid shows
    // SRU.
    string Dev_ ="USB\\VID_0C70&PID_F0B3*";
    cnx_aqua_fault(tabControl1.SelectedIndex,Dev_);
}



public void cnx_aqua_fault(int indice, string pattern)
{
    // Command 3 is sent for every pattern. The refresh timer is paused around the native call and
    // restored to its earlier state, so a timer that was off stays off.
    int cmdrestart =3;

    if(pattern== "SRU")
    {
     MessageBox.Show( Resource_globale.aqua_unknow,"Aqualite",
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
     return;
    }

     int info = 0;
     bool timer_actif = timer1.Enabled;

     timer1.Enabled=false;
     Dcl.dll_cmd2usb(cmdrestart,pattern,ref info);
     timer1.Enabled=timer_actif;

     MessageBox.Show(Resource_globale.auto_cnx+" : RESTART "+pattern+" "+format_info(info),
                          "Aqualite",MessageBoxButtons.OK, MessageBoxIcon.Information);
}



string format_info(int info)
{
    // Maps the native result code to a localized word after a leading space: 0 ok, 1 reboot, 2
    // fail, 3 not_pid, 4 not_cmd; any other code gives only the space.
    int ok_done =0;
    int senderr =1;
    int timeout = 2;
    int not_cmd =4;
    int not_pid =3;
    string infofault =" ";

    if(info == ok_done)
        infofault+=Resource_globale.ok;
    if(info == timeout)
        infofault+=Resource_globale.fail;
    if(info == senderr)
        infofault+=Resource_globale.reboot;

    if(info == not_cmd)
    
        infofault+= Resource_globale.not_cmd;
    
    if(info == not_pid)
        
        infofault+=Resource_globale.not_pid;

    return (infofault);
}
    
//*******************************************************************
//dessine chaque onglet de la couleur voulue.
public  void OngletColore(object sender, System.Windows.Forms.DrawItemEventArgs e)
{
    // Tabs are owner-drawn: the selected tab's text is blue, the others use the page's ForeColor,
    // drawn 3 pixels inside the tab bounds, and the brush is disposed after each draw.
    TabControl tab = (TabControl)sender;
    Brush pinceau;
    // Dessin d'un onglet sélectionné.
    if (e.Index == tab.SelectedIndex)
        pinceau = new SolidBrush(System.Drawing.Color.Blue);
    else
        pinceau = new SolidBrush(tab.TabPages[e.Index].ForeColor);

    e.Graphics.DrawString(tab.TabPages[e.Index].Text, tab.TabPages[e.Index].Font, pinceau, e.Bounds.X + 3, e.Bounds.Y + 3);
    pinceau.Dispose();
}






/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose(bool disposing) {
	if( disposing ) {
		// components holds the designer-created timer1 and tooltip; controls are disposed by the
		// base Form through their parents.
		if (components != null) {
			components.Dispose();
		}
	}
	base.Dispose(disposing);
}

#region Windows Form Designer generated code
/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent() {
	this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(preference));

    this.label1 = new System.Windows.Forms.Label();
    this.label2 = new System.Windows.Forms.Label();
    this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
    this.button_ok = new System.Windows.Forms.Button();
    this.button_cancel = new System.Windows.Forms.Button();
    this.m_periode_recal = new System.Windows.Forms.NumericUpDown();
    this.label3 = new System.Windows.Forms.Label();
    this.i_amb = new System.Windows.Forms.NumericUpDown();
    this.i_eau = new System.Windows.Forms.NumericUpDown();
    this.label5 = new System.Windows.Forms.Label();
    this.ecart = new System.Windows.Forms.NumericUpDown();
    this.label7 = new System.Windows.Forms.Label();
    this.val_sonde1 = new System.Windows.Forms.Label();
    this.val_sonde2 = new System.Windows.Forms.Label();
    this.label10 = new System.Windows.Forms.Label();
    this.label8 = new System.Windows.Forms.Label();
    this.label6 = new System.Windows.Forms.Label();
    this.recal_active = new System.Windows.Forms.CheckBox();
    this.label4 = new System.Windows.Forms.Label();
    this.ecartminmax = new System.Windows.Forms.NumericUpDown();
    this.label13 = new System.Windows.Forms.Label();
    this.res_recall = new System.Windows.Forms.Label();
    this.label9 = new System.Windows.Forms.Label();
    this.pid = new System.Windows.Forms.Label();
    this.restart_aqua = new System.Windows.Forms.CheckBox();
    this.toolTip_pref = new System.Windows.Forms.ToolTip(this.components);
    this.button1 = new System.Windows.Forms.Button();
    this.label14 = new System.Windows.Forms.Label();
    this.second_active = new System.Windows.Forms.CheckBox();
    this.startb = new System.Windows.Forms.Button();
    this.enableb = new System.Windows.Forms.Button();
    this.restart_b = new System.Windows.Forms.Button();
    this.button_all_aqua = new System.Windows.Forms.Button();
    this.groupBox1 = new System.Windows.Forms.GroupBox();
    this.groupBox2 = new System.Windows.Forms.GroupBox();
    this.checkminima = new System.Windows.Forms.CheckBox();
    this.minima = new System.Windows.Forms.NumericUpDown();
    this.val_sonde4 = new System.Windows.Forms.Label();
    this.Fanrpm = new System.Windows.Forms.NumericUpDown();
    this.i_eau_bis = new System.Windows.Forms.NumericUpDown();
    this.label12 = new System.Windows.Forms.Label();
    this.val_sonde3 = new System.Windows.Forms.Label();
    this.i_fan = new System.Windows.Forms.NumericUpDown();
    this.stopPC = new System.Windows.Forms.CheckBox();
    this.label11 = new System.Windows.Forms.Label();
    this.Langage = new System.Windows.Forms.ComboBox();
    this.groupBox4 = new System.Windows.Forms.GroupBox();
    this.tabControl1 = new System.Windows.Forms.TabControl();
    this.button2 = new System.Windows.Forms.Button();
    this.groupBox3 = new System.Windows.Forms.GroupBox();
    this.button3 = new System.Windows.Forms.Button();
    this.button4 = new System.Windows.Forms.Button();
    this.label_path = new System.Windows.Forms.Label();
    this.groupBox5 = new System.Windows.Forms.GroupBox();
    this.label_stataqua = new System.Windows.Forms.Label();
    this.groupBox6 = new System.Windows.Forms.GroupBox();
    this.groupBox7 = new System.Windows.Forms.GroupBox();
    this.cpu = new System.Windows.Forms.Label();
    this.cpu1 = new System.Windows.Forms.Label();
    this.cpu0 = new System.Windows.Forms.Label();
    this.label15 = new System.Windows.Forms.Label();
    this.i_cpu = new System.Windows.Forms.NumericUpDown();
    this.label16 = new System.Windows.Forms.Label();
    this.checkCPU = new System.Windows.Forms.CheckBox();
    this.Stop = new System.Windows.Forms.Button();
    this.Start = new System.Windows.Forms.Button();
    this.timer1 = new System.Windows.Forms.Timer(this.components);
    ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.m_periode_recal)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_amb)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_eau)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.ecart)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.ecartminmax)).BeginInit();
    this.groupBox1.SuspendLayout();
    this.groupBox2.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.minima)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.Fanrpm)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_eau_bis)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_fan)).BeginInit();
    this.groupBox4.SuspendLayout();
    this.groupBox7.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.i_cpu)).BeginInit();
    this.SuspendLayout();
    // 
    // label1
    // 
    resources.ApplyResources(this.label1, "label1");
    this.label1.Name = "label1";
    // 
    // label2
    // 
    resources.ApplyResources(this.label2, "label2");
    this.label2.Name = "label2";
    // 
    // numericUpDown1
    // 
    resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
    this.numericUpDown1.Maximum = new decimal(new int[] {
            36000,
            0,
            0,
            0});
    this.numericUpDown1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
    this.numericUpDown1.Name = "numericUpDown1";
    this.numericUpDown1.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
    // 
    // button_ok
    // 
    this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
    resources.ApplyResources(this.button_ok, "button_ok");
    this.button_ok.Name = "button_ok";
    this.button_ok.UseVisualStyleBackColor = true;
    this.button_ok.Click += new System.EventHandler(this.b_sauvegarde);
    // 
    // button_cancel
    // 
    this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    resources.ApplyResources(this.button_cancel, "button_cancel");
    this.button_cancel.Name = "button_cancel";
    this.button_cancel.UseVisualStyleBackColor = true;
    this.button_cancel.Click += new System.EventHandler(this.b_cancel);
    // 
    // m_periode_recal
    // 
    resources.ApplyResources(this.m_periode_recal, "m_periode_recal");
    this.m_periode_recal.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
    this.m_periode_recal.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
    this.m_periode_recal.Name = "m_periode_recal";
    this.m_periode_recal.Value = new decimal(new int[] {
            3600,
            0,
            0,
            0});
    // 
    // label3
    // 
    resources.ApplyResources(this.label3, "label3");
    this.label3.Name = "label3";
    // 
    // i_amb
    // 
    resources.ApplyResources(this.i_amb, "i_amb");
    this.i_amb.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
    this.i_amb.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.i_amb.Name = "i_amb";
    this.i_amb.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
    this.i_amb.ValueChanged += new System.EventHandler(this.show_info);
    // 
    // i_eau
    // 
    resources.ApplyResources(this.i_eau, "i_eau");
    this.i_eau.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
    this.i_eau.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.i_eau.Name = "i_eau";
    this.i_eau.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
    this.i_eau.ValueChanged += new System.EventHandler(this.show_info);
    // 
    // label5
    // 
    resources.ApplyResources(this.label5, "label5");
    this.label5.BackColor = System.Drawing.SystemColors.Control;
    this.label5.Name = "label5";
    this.toolTip_pref.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
    // 
    // ecart
    // 
    resources.ApplyResources(this.ecart, "ecart");
    this.ecart.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
    this.ecart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.ecart.Name = "ecart";
    this.ecart.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
    this.ecart.ValueChanged += new System.EventHandler(this.show_info);
    // 
    // label7
    // 
    resources.ApplyResources(this.label7, "label7");
    this.label7.BackColor = System.Drawing.SystemColors.Control;
    this.label7.Name = "label7";
    this.toolTip_pref.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
    // 
    // val_sonde1
    // 
    resources.ApplyResources(this.val_sonde1, "val_sonde1");
    this.val_sonde1.BackColor = System.Drawing.SystemColors.Control;
    this.val_sonde1.ForeColor = System.Drawing.SystemColors.ControlText;
    this.val_sonde1.Name = "val_sonde1";
    // 
    // val_sonde2
    // 
    resources.ApplyResources(this.val_sonde2, "val_sonde2");
    this.val_sonde2.BackColor = System.Drawing.SystemColors.Control;
    this.val_sonde2.Name = "val_sonde2";
    // 
    // label10
    // 
    resources.ApplyResources(this.label10, "label10");
    this.label10.BackColor = System.Drawing.SystemColors.Control;
    this.label10.Name = "label10";
    this.toolTip_pref.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
    // 
    // label8
    // 
    resources.ApplyResources(this.label8, "label8");
    this.label8.BackColor = System.Drawing.SystemColors.Control;
    this.label8.Name = "label8";
    // 
    // label6
    // 
    resources.ApplyResources(this.label6, "label6");
    this.label6.BackColor = System.Drawing.SystemColors.Control;
    this.label6.Name = "label6";
    // 
    // recal_active
    // 
    resources.ApplyResources(this.recal_active, "recal_active");
    this.recal_active.Name = "recal_active";
    this.toolTip_pref.SetToolTip(this.recal_active, resources.GetString("recal_active.ToolTip"));
    this.recal_active.UseVisualStyleBackColor = true;
    // 
    // label4
    // 
    resources.ApplyResources(this.label4, "label4");
    this.label4.BackColor = System.Drawing.SystemColors.Control;
    this.label4.Name = "label4";
    this.toolTip_pref.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
    // 
    // ecartminmax
    // 
    resources.ApplyResources(this.ecartminmax, "ecartminmax");
    this.ecartminmax.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
    this.ecartminmax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.ecartminmax.Name = "ecartminmax";
    this.ecartminmax.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
    this.ecartminmax.ValueChanged += new System.EventHandler(this.show_info);
    // 
    // label13
    // 
    resources.ApplyResources(this.label13, "label13");
    this.label13.BackColor = System.Drawing.SystemColors.Control;
    this.label13.Name = "label13";
    // 
    // res_recall
    // 
    resources.ApplyResources(this.res_recall, "res_recall");
    this.res_recall.BackColor = System.Drawing.SystemColors.Control;
    this.res_recall.Name = "res_recall";
    // 
    // label9
    // 
    resources.ApplyResources(this.label9, "label9");
    this.label9.Name = "label9";
    this.toolTip_pref.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
    // 
    // pid
    // 
    resources.ApplyResources(this.pid, "pid");
    this.pid.Name = "pid";
    // 
    // restart_aqua
    // 
    resources.ApplyResources(this.restart_aqua, "restart_aqua");
    this.restart_aqua.Checked = true;
    this.restart_aqua.CheckState = System.Windows.Forms.CheckState.Checked;
    this.restart_aqua.Name = "restart_aqua";
    this.toolTip_pref.SetToolTip(this.restart_aqua, resources.GetString("restart_aqua.ToolTip"));
    this.restart_aqua.UseVisualStyleBackColor = true;
    // 
    // button1
    // 
    resources.ApplyResources(this.button1, "button1");
    this.button1.Name = "button1";
    this.toolTip_pref.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
    this.button1.UseVisualStyleBackColor = true;
    this.button1.Click += new System.EventHandler(this.reset_pid);
    // 
    // label14
    // 
    resources.ApplyResources(this.label14, "label14");
    this.label14.BackColor = System.Drawing.SystemColors.Control;
    this.label14.Name = "label14";
    this.toolTip_pref.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
    // 
    // second_active
    // 
    resources.ApplyResources(this.second_active, "second_active");
    this.second_active.Name = "second_active";
    this.toolTip_pref.SetToolTip(this.second_active, resources.GetString("second_active.ToolTip"));
    this.second_active.UseVisualStyleBackColor = true;
    this.second_active.CheckedChanged += new System.EventHandler(this.active_eau_bis);
    // 
    // startb
    // 
    resources.ApplyResources(this.startb, "startb");
    this.startb.Name = "startb";
    this.toolTip_pref.SetToolTip(this.startb, resources.GetString("startb.ToolTip"));
    this.startb.UseVisualStyleBackColor = true;
    this.startb.Click += new System.EventHandler(this.start_click);
    // 
    // enableb
    // 
    resources.ApplyResources(this.enableb, "enableb");
    this.enableb.Name = "enableb";
    this.toolTip_pref.SetToolTip(this.enableb, resources.GetString("enableb.ToolTip"));
    this.enableb.UseVisualStyleBackColor = true;
    this.enableb.Click += new System.EventHandler(this.enable_click);
    // 
    // restart_b
    // 
    resources.ApplyResources(this.restart_b, "restart_b");
    this.restart_b.Name = "restart_b";
    this.toolTip_pref.SetToolTip(this.restart_b, resources.GetString("restart_b.ToolTip"));
    this.restart_b.UseVisualStyleBackColor = true;
    this.restart_b.Click += new System.EventHandler(this.restart_click);
    // 
    // button_all_aqua
    // 
    resources.ApplyResources(this.button_all_aqua, "button_all_aqua");
    this.button_all_aqua.Name = "button_all_aqua";
    this.toolTip_pref.SetToolTip(this.button_all_aqua, resources.GetString("button_all_aqua.ToolTip"));
    this.button_all_aqua.UseVisualStyleBackColor = true;
    this.button_all_aqua.Click += new System.EventHandler(this.restart_All_click);
    // 
    // groupBox1
    // 
    this.groupBox1.Controls.Add(this.restart_b);
    this.groupBox1.Controls.Add(this.button1);
    this.groupBox1.Controls.Add(this.enableb);
    this.groupBox1.Controls.Add(this.startb);
    this.groupBox1.Controls.Add(this.pid);
    resources.ApplyResources(this.groupBox1, "groupBox1");
    this.groupBox1.Name = "groupBox1";
    this.groupBox1.TabStop = false;
    // 
    // groupBox2
    // 
    this.groupBox2.Controls.Add(this.checkminima);
    this.groupBox2.Controls.Add(this.minima);
    this.groupBox2.Controls.Add(this.val_sonde4);
    this.groupBox2.Controls.Add(this.second_active);
    this.groupBox2.Controls.Add(this.Fanrpm);
    this.groupBox2.Controls.Add(this.i_eau_bis);
    this.groupBox2.Controls.Add(this.label12);
    this.groupBox2.Controls.Add(this.val_sonde3);
    this.groupBox2.Controls.Add(this.i_fan);
    this.groupBox2.Controls.Add(this.label14);
    this.groupBox2.Controls.Add(this.stopPC);
    this.groupBox2.Controls.Add(this.label8);
    this.groupBox2.Controls.Add(this.label6);
    this.groupBox2.Controls.Add(this.ecart);
    this.groupBox2.Controls.Add(this.val_sonde1);
    this.groupBox2.Controls.Add(this.ecartminmax);
    this.groupBox2.Controls.Add(this.i_eau);
    this.groupBox2.Controls.Add(this.label13);
    this.groupBox2.Controls.Add(this.res_recall);
    this.groupBox2.Controls.Add(this.val_sonde2);
    this.groupBox2.Controls.Add(this.i_amb);
    this.groupBox2.Controls.Add(this.label7);
    this.groupBox2.Controls.Add(this.label4);
    this.groupBox2.Controls.Add(this.label5);
    this.groupBox2.Controls.Add(this.label10);
    resources.ApplyResources(this.groupBox2, "groupBox2");
    this.groupBox2.Name = "groupBox2";
    this.groupBox2.TabStop = false;
    // 
    // checkminima
    // 
    resources.ApplyResources(this.checkminima, "checkminima");
    this.checkminima.Name = "checkminima";
    this.checkminima.UseVisualStyleBackColor = true;
    this.checkminima.CheckedChanged += new System.EventHandler(this.chactiveminima);
    // 
    // minima
    // 
    resources.ApplyResources(this.minima, "minima");
    this.minima.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
    this.minima.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.minima.Name = "minima";
    this.minima.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
    // 
    // val_sonde4
    // 
    resources.ApplyResources(this.val_sonde4, "val_sonde4");
    this.val_sonde4.BackColor = System.Drawing.SystemColors.Control;
    this.val_sonde4.Name = "val_sonde4";
    // 
    // Fanrpm
    // 
    resources.ApplyResources(this.Fanrpm, "Fanrpm");
    this.Fanrpm.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
    this.Fanrpm.Name = "Fanrpm";
    this.Fanrpm.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
    // 
    // i_eau_bis
    // 
    resources.ApplyResources(this.i_eau_bis, "i_eau_bis");
    this.i_eau_bis.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
    this.i_eau_bis.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.i_eau_bis.Name = "i_eau_bis";
    this.i_eau_bis.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
    // 
    // label12
    // 
    resources.ApplyResources(this.label12, "label12");
    this.label12.Name = "label12";
    // 
    // val_sonde3
    // 
    resources.ApplyResources(this.val_sonde3, "val_sonde3");
    this.val_sonde3.BackColor = System.Drawing.SystemColors.Control;
    this.val_sonde3.Name = "val_sonde3";
    // 
    // i_fan
    // 
    resources.ApplyResources(this.i_fan, "i_fan");
    this.i_fan.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
    this.i_fan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.i_fan.Name = "i_fan";
    this.i_fan.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
    // 
    // stopPC
    // 
    resources.ApplyResources(this.stopPC, "stopPC");
    this.stopPC.Name = "stopPC";
    this.stopPC.UseVisualStyleBackColor = true;
    // 
    // label11
    // 
    resources.ApplyResources(this.label11, "label11");
    this.label11.Name = "label11";
    // 
    // Langage
    // 
    this.Langage.FormattingEnabled = true;
    resources.ApplyResources(this.Langage, "Langage");
        this.Langage.Items.AddRange(new object[] {
             resources.GetString("Langage.Items"),
             resources.GetString("Langage.Items1")});
    this.Langage.Name = "Langage";
    // 
    // groupBox4
    // 
    this.groupBox4.Controls.Add(this.button_all_aqua);
    this.groupBox4.Controls.Add(this.restart_aqua);
    this.groupBox4.Controls.Add(this.label2);
    this.groupBox4.Controls.Add(this.label1);
    this.groupBox4.Controls.Add(this.recal_active);
    this.groupBox4.Controls.Add(this.Langage);
    this.groupBox4.Controls.Add(this.label11);
    this.groupBox4.Controls.Add(this.numericUpDown1);
    this.groupBox4.Controls.Add(this.label3);
    this.groupBox4.Controls.Add(this.label9);
    this.groupBox4.Controls.Add(this.m_periode_recal);
    resources.ApplyResources(this.groupBox4, "groupBox4");
    this.groupBox4.Name = "groupBox4";
    this.groupBox4.TabStop = false;
    // 
    // tabControl1
    // 
    this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
    resources.ApplyResources(this.tabControl1, "tabControl1");
    this.tabControl1.Name = "tabControl1";
    this.tabControl1.SelectedIndex = 0;
    this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
    this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tab_selected);
    this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OngletColore);
    this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tab_desel);
    // 
    // button2
    // 
    this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    resources.ApplyResources(this.button2, "button2");
    this.button2.Name = "button2";
    this.button2.UseVisualStyleBackColor = true;
    this.button2.Click += new System.EventHandler(this.b_apply);
    // 
    // groupBox3
    // 
    resources.ApplyResources(this.groupBox3, "groupBox3");
    this.groupBox3.Name = "groupBox3";
    this.groupBox3.TabStop = false;
    // 
    // button3
    // 
    this.button3.DialogResult = System.Windows.Forms.DialogResult.OK;
    resources.ApplyResources(this.button3, "button3");
    this.button3.Name = "button3";
    this.button3.UseVisualStyleBackColor = true;
    this.button3.Click += new System.EventHandler(this.menu_apropos);
    // 
    // button4
    // 
    this.button4.DialogResult = System.Windows.Forms.DialogResult.OK;
    resources.ApplyResources(this.button4, "button4");
    this.button4.Name = "button4";
    this.button4.UseVisualStyleBackColor = true;
    this.button4.Click += new System.EventHandler(this.b_recal);
    // 
    // label_path
    // 
    resources.ApplyResources(this.label_path, "label_path");
    this.label_path.Name = "label_path";
    // 
    // groupBox5
    // 
    resources.ApplyResources(this.groupBox5, "groupBox5");
    this.groupBox5.Name = "groupBox5";
    this.groupBox5.TabStop = false;
    // 
    // label_stataqua
    // 
    resources.ApplyResources(this.label_stataqua, "label_stataqua");
    this.label_stataqua.Name = "label_stataqua";
    // 
    // groupBox6
    // 
    resources.ApplyResources(this.groupBox6, "groupBox6");
    this.groupBox6.Name = "groupBox6";
    this.groupBox6.TabStop = false;
    // 
    // groupBox7
    // 
    this.groupBox7.Controls.Add(this.cpu);
    this.groupBox7.Controls.Add(this.cpu1);
    this.groupBox7.Controls.Add(this.cpu0);
    resources.ApplyResources(this.groupBox7, "groupBox7");
    this.groupBox7.Name = "groupBox7";
    this.groupBox7.TabStop = false;
    // 
    // cpu
    // 
    resources.ApplyResources(this.cpu, "cpu");
    this.cpu.Name = "cpu";
    // 
    // cpu1
    // 
    resources.ApplyResources(this.cpu1, "cpu1");
    this.cpu1.Name = "cpu1";
    // 
    // cpu0
    // 
    resources.ApplyResources(this.cpu0, "cpu0");
    this.cpu0.Name = "cpu0";
    // 
    // label15
    // 
    resources.ApplyResources(this.label15, "label15");
    this.label15.Name = "label15";
    // 
    // i_cpu
    // 
    resources.ApplyResources(this.i_cpu, "i_cpu");
    this.i_cpu.Maximum = new decimal(new int[] {
            36000,
            0,
            0,
            0});
    this.i_cpu.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
    this.i_cpu.Name = "i_cpu";
    this.i_cpu.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
    // 
    // label16
    // 
    resources.ApplyResources(this.label16, "label16");
    this.label16.Name = "label16";
    // 
    // checkCPU
    // 
    resources.ApplyResources(this.checkCPU, "checkCPU");
    this.checkCPU.Name = "checkCPU";
    this.checkCPU.UseVisualStyleBackColor = true;
    // 
    // Stop
    // 
    this.Stop.DialogResult = System.Windows.Forms.DialogResult.OK;
    resources.ApplyResources(this.Stop, "Stop");
    this.Stop.Name = "Stop";
    this.Stop.UseVisualStyleBackColor = true;
    this.Stop.Click += new System.EventHandler(this.b_stop);
    // 
    // Start
    // 
    this.Start.DialogResult = System.Windows.Forms.DialogResult.OK;
    resources.ApplyResources(this.Start, "Start");
    this.Start.Name = "Start";
    this.Start.UseVisualStyleBackColor = true;
    this.Start.Click += new System.EventHandler(this.b_start);
    // 
    // timer1
    // 
    this.timer1.Interval = 2000;
    this.timer1.Tick += new System.EventHandler(this.show_info_bis);
    // 
    // preference
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.Start);
    this.Controls.Add(this.Stop);
    this.Controls.Add(this.checkCPU);
    this.Controls.Add(this.label16);
    this.Controls.Add(this.label15);
    this.Controls.Add(this.i_cpu);
    this.Controls.Add(this.groupBox7);
    this.Controls.Add(this.label_stataqua);
    this.Controls.Add(this.groupBox6);
    this.Controls.Add(this.label_path);
    this.Controls.Add(this.button4);
    this.Controls.Add(this.button3);
    this.Controls.Add(this.groupBox3);
    this.Controls.Add(this.button2);
    this.Controls.Add(this.groupBox4);
    this.Controls.Add(this.groupBox2);
    this.Controls.Add(this.groupBox1);
    this.Controls.Add(this.button_cancel);
    this.Controls.Add(this.button_ok);
    this.Controls.Add(this.tabControl1);
    this.Controls.Add(this.groupBox5);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "preference";
    this.Load += new System.EventHandler(this.pref_load);
    ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.m_periode_recal)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_amb)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_eau)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.ecart)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.ecartminmax)).EndInit();
    this.groupBox1.ResumeLayout(false);
    this.groupBox1.PerformLayout();
    this.groupBox2.ResumeLayout(false);
    this.groupBox2.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.minima)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.Fanrpm)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_eau_bis)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.i_fan)).EndInit();
    this.groupBox4.ResumeLayout(false);
    this.groupBox4.PerformLayout();
    this.groupBox7.ResumeLayout(false);
    this.groupBox7.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.i_cpu)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();

}
#endregion
}
}

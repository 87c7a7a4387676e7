/*
 * Reads temperatures, a fill level and a flow value from one USB HID device and switches outputs
 * on a second one by comparing those readings with the thresholds entered in the form. On load the
 * form fills its boxes from settings.ini, opens the HID connection and finds both devices by
 * vendor and product ID. It then starts two background threads: start() polls the first device
 * every two seconds, refreshes the Aktuell labels and, while running_start is set, writes new
 * output levels; kontrolle() blinks one chosen output while running_kontrolle is set. The buttons,
 * the tray menu and the autostart option act only through these two flags and the shared
 * multiswitch structure, whose AmpPwm array holds one level per output. Closing the form or using
 * the tray exit item aborts both threads, saves the settings and shuts the HID connection down.
 */
namespace Aquaero2Multiswitch
{
    #region Using Directives

    using MivoTix.TranslationClasses;
    using MivoTix.UsbHid;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Liefert GUI Informationen und Eingabemaske der Software.
    /// </summary>
    public class Form1 : Form
    {
        #region Fields

        /// <summary>
        /// Liefert die USB HID Steuerung.
        /// </summary>
        private HidControl UsbHid = new HidControl();

        /// <summary>
        /// Liefert Aquaero Informationen.
        /// </summary>
        private aquaero_Rev4 aquaero = new aquaero_Rev4();

        /// <summary>
        /// Liefert Multiswitch Informationen.
        /// </summary>
        private multiswitch_Rev141 multiswitch = new multiswitch_Rev141();

        /// <summary>
        /// Liefert Tubemeter Informationen.
        /// </summary>
        private tubemeter_Rev1 tubemeter = new tubemeter_Rev1();

        /// <summary>
        /// Liefert die Information ob die Kontroll LED als nächstes eingeschaltet (True, anfangs) oder ausgeschaltet (False) wird.
        /// </summary>
        private bool control_switch = true;

        /// <summary>
        /// Liefert die executing Assembly.
        /// </summary>
        private Assembly assembly = Assembly.GetExecutingAssembly();

        /// <summary>
        /// Liefert den DeviceArray Index für Aquaero.
        /// </summary>
        private int AE_index = -1;

        /// <summary>
        /// Liefert den DeviceArray Index für Multiswitch.
        /// </summary>
        private int MS_index = -1;

        /// <summary>
        /// Liefert die Information ob die Messungen und Schleife gestartet ist.
        /// </summary>
        private bool running_start;

        /// <summary>
        /// Liefert die Information ob die Kontroll LED Schleife gestartet ist.
        /// </summary>
        private bool running_kontrolle;

        /// <summary>
        /// Liefert das Thread für die Messung und Ansteuerung.
        /// </summary>
        private Thread t_start;

        /// <summary>
        /// Liefert das Thread für die Kontroll LED.
        /// </summary>
        private Thread t_kontrolle;

        /// <summary>
        /// Liefert die IContainer der Form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Controls

        /// <summary>
        /// Liefert die GroupBox für Aquaero.
        /// </summary>
        private GroupBox aeBox;

        /// <summary>
        /// Liefert die GroupBox für Multiswitch.
        /// </summary>
        private GroupBox msBox;

        /// <summary>
        /// Liefert die GroupBox für Control.
        /// </summary>
        private GroupBox controlBox;


        /// <summary>
        /// Liefert das Label für die Info Raum.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Liefert das Label für die Info Wasser.
        /// </summary>
        private Label label2;

        /// <summary>
        /// Liefert das Label für die Info Füllstand halb voll.
        /// </summary>
        private Label label3;

        /// <summary>
        /// Liefert das Label für die Info Füllstand voll.
        /// </summary>
        private Label label4;

        /// <summary>
        /// Liefert das Label für die Info Durchfluss.
        /// </summary>
        private Label label5;


        /// <summary>
        /// Liefert das Label für die Info Aktuell Raum.
        /// </summary>
        private Label labelRaum;

        /// <summary>
        /// Liefert das Label für die Info Aktuell Wasser.
        /// </summary>
        private Label labelWasser;

        /// <summary>
        /// Liefert das Label für die Info Aktuell Füllstand halb voll.
        /// </summary>
        private Label labelFsHV;

        /// <summary>
        /// Liefert das Label für die Info Aktuell Füllstand voll.
        /// </summary>
        private Label labelFsVo;

        /// <summary>
        /// Liefert das Label für die Info Aktuell Durchfluss.
        /// </summary>
        private Label labelDurchfluss;


        /// <summary>
        /// Liefert das Label für die Info °C Sensor Raum.
        /// </summary>
        private Label label41;

        /// <summary>
        /// Liefert das Label für die Info °C Sensor Wasser.
        /// </summary>
        private Label label42;

        /// <summary>
        /// Liefert das Label für die Info % oder mehr Füllstand halb voll.
        /// </summary>
        private Label label43;

        /// <summary>
        /// Liefert das Label für die Info % oder mehr Füllstand voll.
        /// </summary>
        private Label label44;

        /// <summary>
        /// Liefert das Label für die Info l/h oder mehr Durchfluss.
        /// </summary>
        private Label label45;

        /// <summary>
        /// Liefert das Label für die Info Kontrollsignal.
        /// </summary>
        private Label label12;

        /// <summary>
        /// Liefert das Label für die Info s / Schaltung.
        /// </summary>
        private Label label13;


        /// <summary>
        /// Liefert die Box für die Raumtemperatur Werte.
        /// </summary>
        private NumericUpDown raumTempBox;

        /// <summary>
        /// Liefert die Box für die Wassertemperatur Werte.
        /// </summary>
        private NumericUpDown wasserTempBox;

        /// <summary>
        /// Liefert die Box für die Halbvoll Wert.
        /// </summary>
        private NumericUpDown fsHalbBox;

        /// <summary>
        /// Liefert die Box für die Voll Wert.
        /// </summary>
        private NumericUpDown fsVollBox;

        /// <summary>
        /// Liefert die Box für die Durchfluss Wert.
        /// </summary>
        private NumericUpDown DurchflussBox;

        /// <summary>
        /// Liefert die Box für den Sensor Raum.
        /// </summary>
        private NumericUpDown raumSensor;

        /// <summary>
        /// Liefert die Box für den Sensor Wasser.
        /// </summary>
        private NumericUpDown wasserSensor;


        /// <summary>
        /// Liefert das Label 1 für Multiswitch.
        /// </summary>
        private Label label6;

        /// <summary>
        /// Liefert das Label 2 für Multiswitch.
        /// </summary>
        private Label label7;

        /// <summary>
        /// Liefert das Label 3 für Multiswitch.
        /// </summary>
        private Label label8;

        /// <summary>
        /// Liefert das Label 4 für Multiswitch.
        /// </summary>
        private Label label9;

        /// <summary>
        /// Liefert das Label 5 für Multiswitch.
        /// </summary>
        private Label label10;

        /// <summary>
        /// Liefert das Label 6 für Multiswitch.
        /// </summary>
        private Label label11;


        /// <summary>
        /// Liefert die Ausgangsbox 1.
        /// </summary>
        private NumericUpDown Ausgang1Box;

        /// <summary>
        /// Liefert die Ausgangsbox 2.
        /// </summary>
        private NumericUpDown Ausgang2Box;

        /// <summary>
        /// Liefert die Ausgangsbox 3.
        /// </summary>
        private NumericUpDown Ausgang3Box;

        /// <summary>
        /// Liefert die Ausgangsbox 4.
        /// </summary>
        private NumericUpDown Ausgang4Box;

        /// <summary>
        /// Liefert die Ausgangsbox 5.
        /// </summary>
        private NumericUpDown Ausgang5Box;

        /// <summary>
        /// Liefert die Ausgangsbox 6.
        /// </summary>
        private NumericUpDown Ausgang6Box;

        /// <summary>
        /// Liefert die Schaltfläche Start.
        /// </summary>
        private Button startButton;

        /// <summary>
        /// Liefert die Schaltfläche Stop.
        /// </summary>
        private Button stopButton;

        /// <summary>
        /// Liefert die Einstell Box für Kontrollsignal LED.
        /// </summary>
        private NumericUpDown kontrollBox;

        /// <summary>
        /// Liefert die Information ob die Kontroll LED Schleife aktiviert wird.
        /// </summary>
        private CheckBox aktiviertBox;

        /// <summary>
        /// Liefert die Information ob das Programm mit Windows automatisch starten und aktiv in den Systray soll.
        /// </summary>
        private CheckBox asBox;

        /// <summary>
        /// Liefert das Systray Icon.
        /// </summary>
        private NotifyIcon notifyIcon1;

        /// <summary>
        /// Liefert das Kontextmenü des Systray Icons.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// Liefert den Menüeintrag Restore.
        /// </summary>
        private ToolStripMenuItem Restore;

        /// <summary>
        /// Liefert den Menüeintrag Aquaero2Multiswitch Beenden.
        /// </summary>
        private ToolStripMenuItem Aquaero2MultiswitchBeenden;

        /// <summary>
        /// Liefert den Menüeintrag Start.
        /// </summary>
        private ToolStripMenuItem StartProgram;

        /// <summary>
        /// Liefert den Menüeintrag Stop.
        /// </summary>
        private ToolStripMenuItem StopProgram;

        #endregion

        #region Constructor

        /// <summary>
        /// Erstellt das Formular.
        /// </summary>
        public Form1()
        {
            // Creates the controls and wires the Load, FormClosing and Resize events. All device
            // work waits for Form1_Load, so every box already exists when readConfig fills it.
            InitializeComponent();
        }

        #endregion

        #region AE & MS Funktionen

        /// <summary>
        /// Initiiert (verbindet) das USB Aquaero und das USB Multiswitrch
        /// </summary>
        private void init() 
        {
            // Den HidControll zur Liste hinzufügen
            Controls.Add(UsbHid);

            // Die PID´s der gesuchten Geräte hinzufügen
            UsbHid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);          // Aquaero = 0xF0B0 = 61616
            // Both product IDs are registered before HidInit runs. FindAquaero and FindMultiswitch
            // below look for exactly these two IDs in DeviceArray.
            UsbHid.PIDArray.Add(HidControl.ACPID.multiswitch_Rev141);          // Multiswitch = 0xF0B2 = 61618

            // HID-Connection aufbauen
            UsbHid.HidInit();
            // Read results from the HID control come through this handler, which only reacts when
            // a read reports failure.
            UsbHid.HidDeviceDataReceived += USB_DataReceive;

            // Geräte Suchen
            AE_index = FindAquaero();                               // Sucht das Gerät Aquaero am USB
            // Each index stays -1 when its device is absent. start() and WriteUsbData test for -1,
            // so nothing is sent to a missing device.
            MS_index = FindMultiswitch();                           // Sucht das Gerät Multiswitch am USB

            // Optionen Manager
            if (asBox.Checked == true)                              // Wenn Autostart im Systray aktiviert
            {
                // With autostart set, switching begins without a click on Start. The flag is
                // already set when Form1_Load starts the threads, so the first pass of start()
                // switches outputs.
                running_start = true;                               // Start Schleife starten
                notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.start.ico"));   // Icon auf start ändern
                // start() recomputes running_kontrolle from aktiviertBox on every running pass, so
                // this line only covers the time before the first pass.
                if (aktiviertBox.Checked == true)                   // Wenn die Control LED aktiviert ist
                { running_kontrolle = true; }                       // Control LED Schleife starten
                // Changing WindowState raises Resize, so Form1_Resize hides the window and shows
                // the tray icon with the start icon.
                this.WindowState = FormWindowState.Minimized;       // Fenster und Programm in den Systray minimieren
            }
            else                                                    // Wenn Autostart im Systray nicht aktiviert
            {
                // Without autostart both loops stay idle until Start is chosen, from the button or
                // from the tray menu.
                running_start = false;                              // Start Schleife nicht starten
                running_kontrolle = false;                          // Start Control LED nicht starten
                notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.stop.ico"));    // Icon auf stop ändern
            }
        }

        /// <summary>
        /// Reagiert auf die USB HidDeviceDataReceived Nachricht.
        /// </summary>
        private void USB_DataReceive(int DeviceIndex, string Data, bool result)
        {
            // The HID control may raise its event on another thread. Invoke runs the handler on
            // the form's thread, which is what MessageBox and control access need.
            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.Invoke(new HidControl.DeviceDataReceivedEventHandler(this.Cd_HIDControl_myDeviceDataReceived), DeviceIndex, Data, result);
            }
            else
            {
                // This is the UI thread so perform the task.
                this.Cd_HIDControl_myDeviceDataReceived(DeviceIndex, Data, result);
            }
        }

        /// <summary>
        /// Sucht nach dem Aquaero USB Gerät.
        /// </summary>
        private int FindAquaero()
        {
            bool GetInfo = false;                                       // Überlasse dem Treiber die Entscheidung, wann es ausreichend ist. 
            int deviceindex = -1;

            // Every listed device is scanned rather than stopping at the first match. With two
            // matching units the later index wins and its report is the one left in aquaero; with
            // none, -1 is returned.
            for (var index = 0; index < UsbHid.DeviceArray.Count; index++)
            {
                var d = UsbHid.DeviceArray[index];
                if (d.DeviceVID == HidControl.ACVID.MivoTix & d.DevicePID == HidControl.ACPID.aquaero_Rev4)
                {
                    deviceindex = index;
                    // This first read fills the aquaero structure right away, before start() reads
                    // it again in its loop.
                    string readstring = UsbHid.HidDirectReadFromDevice(index, ref GetInfo);
                    aquaero.CreateStructureFromString(readstring);
                }
            }
            return deviceindex;
        }

        /// <summary>
        /// Sucht nach dem Multiswitch USB Gerät.
        /// </summary>
        private int FindMultiswitch()
        {
            bool GetInfo = false;                                       // Überlasse dem Treiber die Entscheidung, wann es ausreichend ist. 
            int deviceindex = -1;

            // Same scan as FindAquaero, for the second product ID: the last match wins, and -1
            // means no device.
            for (var index = 0; index < UsbHid.DeviceArray.Count; index++)
            {
                var d = UsbHid.DeviceArray[index];
                if (d.DeviceVID == HidControl.ACVID.MivoTix & d.DevicePID == HidControl.ACPID.multiswitch_Rev141)
                {
                    deviceindex = index;
                    string readstring = UsbHid.HidDirectReadFromDevice(index, ref GetInfo);
                    // The report read here fills the multiswitch structure that start(), stop()
                    // and kontrolle() later change and send back.
                    multiswitch.CreateStructureFromString(readstring);
                }
            }
            return deviceindex;
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung, wenn das Lesen der vom Gerät empfangenen Daten fehlgeschlagen ist.
        /// </summary>
        private void Cd_HIDControl_myDeviceDataReceived(int Index, string ReadBuffer, bool Success)
        {
            // Successful reads need no action here, because the loops fetch their data through
            // HidDirectReadFromDevice.
            if (Success == false)
            {
                // Fehleranzeige
                MessageBox.Show("Fehler beim lesen von USB Daten!");
            }
        }

        /// <summary>
        /// Schreibt eine Activity an das USB Multiswitch Gerät.
        /// </summary>
        private void WriteUsbData(multiswitch_Rev141 data, multiswitch_Rev141.TransferTypeRegister transferType)
        {
            // Without a device at MS_index the call does nothing, so stop() and kontrolle() can
            // call it even when init found nothing.
            if (MS_index != -1)
            {
                // The whole structure is serialized, so each write sends every output level at
                // once, including levels that the other thread set.
                string transferstring = data.CreateStringFromStructure(transferType);
                UsbHid.HidWriteToDevice(MS_index, transferstring);
            }
        }

        #endregion

        #region Script

        /// <summary>
        /// Die eigenliche Script Schleife.
        /// </summary>
        private void start()
        {
            // Both devices are needed. If either is missing, a message is shown and the method
            // returns, which ends the t_start thread while t_kontrolle keeps looping.
            if (AE_index != -1 && MS_index != -1)
            {
                bool GetInfo = false;                                                       // Überlasse dem Treiber die Entscheidung, wann es ausreichend ist. 
                while (true)                                                                // Endlos Schleife
                {
                    UsbHid.HidClearInputBuffer(AE_index);                                   // InputBuffer Löschen

                    string readstring = UsbHid.HidDirectReadFromDevice(AE_index, ref GetInfo);  
                    aquaero.CreateStructureFromString(readstring);

                    // The raw sensor value is divided by 10 to give °C; for example, a raw 235
                    // becomes 23.5. The sensor box value (1 to 6) is used directly as the array
                    // index.
                    double raum_sensor = (double)aquaero.Sensor_Temp[(int)raumSensor.Value] / 10; 
                    double wasser_sensor = (double)aquaero.Sensor_Temp[(int)wasserSensor.Value] / 10; 
                    // The labels belong to the form's thread, so they are set through one Invoke.
                    this.Invoke((MethodInvoker)delegate
                    {
                        labelRaum.Text = "Aktuell: " + raum_sensor + " °C";
                        labelWasser.Text = "Aktuell: " + wasser_sensor + " °C";
                        // Both level labels show the same tubemeter_level_avg, because the half
                        // and full thresholds are both compared against that one value.
                        labelFsHV.Text = "Aktuell: " + aquaero.tubemeter_level_avg + " %";
                        labelFsVo.Text = "Aktuell: " + aquaero.tubemeter_level_avg + " %";
                        // The flow value is divided by 100 to give l/h; for example, a raw 12345
                        // is shown as 123.45 l/h.
                        labelDurchfluss.Text = "Aktuell " + (aquaero.Flowsensor_l / 100d) + " l/h";
                    });

                    // The readings and labels still refresh while stopped. Only the switching and
                    // the USB write depend on running_start; stop() takes the same lock, so it
                    // never falls between the check and the write of a pass.
                    lock (multiswitch)
                    if (running_start == true)
                    {
                        // The room output turns on (level 26) when the reading is below the
                        // threshold and off when it is above. An exact match leaves the level as
                        // it was. Example: with a threshold of 20 and a raw 195 (19.5 °C), the
                        // output chosen in Ausgang1Box goes to 26.
                        if (raum_sensor < (double)raumTempBox.Value)
                        {
                            // Each output box holds 1 to 8, so subtracting 1 gives AmpPwm indices
                            // 0 to 7. These are the eight entries that stop() clears.
                            multiswitch.AmpPwm[((int)(Ausgang1Box.Value))-1] = 26;
                        }
                        if (raum_sensor > (double)raumTempBox.Value)
                        {
                            multiswitch.AmpPwm[((int)(Ausgang1Box.Value))-1] = 0;
                        }

                        // The water rule is the reverse of the room rule: on above the threshold,
                        // off below it, unchanged on an exact match.
                        if(wasser_sensor > (double)wasserTempBox.Value)
                        {
                            multiswitch.AmpPwm[((int)(Ausgang2Box.Value))-1] = 26;
                        }
                        if(wasser_sensor < (double)wasserTempBox.Value)
                        {
                            multiswitch.AmpPwm[((int)(Ausgang2Box.Value))-1] = 0;
                        }

                        // Both level rules compare the same average against their own thresholds.
                        // With half at 50 and full at 90, a reading of 70 turns output 3 on and
                        // output 4 off.
                        if (aquaero.tubemeter_level_avg > (double)fsHalbBox.Value)
                        {
                            multiswitch.AmpPwm[((int)(Ausgang3Box.Value))-1] = 26;
                        }
                        if (aquaero.tubemeter_level_avg < (double)fsHalbBox.Value)
                        {
                            multiswitch.AmpPwm[((int)(Ausgang3Box.Value))-1] = 0;
                        }
                        
                        if(aquaero.tubemeter_level_avg > (double)fsVollBox.Value)
                        {
                            multiswitch.AmpPwm[((int)Ausgang4Box.Value)-1] = 26;
                        }
                        if(aquaero.tubemeter_level_avg < (double)fsVollBox.Value)
                        {
                            multiswitch.AmpPwm[((int)Ausgang4Box.Value)-1] = 0;
                        }

                        // Flow is compared on the same l/h scale the label uses. With
                        // DurchflussBox at 100, a raw 15000 (150 l/h) switches output 5 on.
                        if(aquaero.Flowsensor_l/100 > (double)DurchflussBox.Value)
                        {
                            multiswitch.AmpPwm[((int)Ausgang5Box.Value)-1] = 26;
                        }
                        if(aquaero.Flowsensor_l/100 < (double)DurchflussBox.Value)
                        {
                            multiswitch.AmpPwm[((int)Ausgang5Box.Value)-1] = 0;
                        }

                        // One write per pass sends the results of all five rules together. If two
                        // rules share an output number, the later rule's level is the one sent.
                        WriteUsbData(multiswitch, multiswitch_Rev141.TransferTypeRegister.OUTPUT); 

                        // The blink loop follows the checkbox only while running, so ticking or
                        // unticking it takes effect within one two-second pass.
                        if(aktiviertBox.Checked == true)
                        {
                            running_kontrolle = true;
                        }
                        else
                        {
                            running_kontrolle = false;
                        }
                    }
                    else
                    {
                        // While stopped, every pass holds the blink loop off, even if
                        // running_kontrolle was set in between.
                        running_kontrolle = false;
                    }
                    // Sets the polling rate: the readings, the labels and, while running, the
                    // outputs are refreshed once per pass, with a two-second pause after each.
                    Thread.Sleep(2000); 
                }
            }
            else
            {
                // Both checks run, so with neither device present two messages appear one after
                // the other.
                if (AE_index == -1)
                { MessageBox.Show("Aquaero konnte nicht gefunden werden."); }
                if (MS_index == -1)
                { MessageBox.Show("Multiswitch konnte nicht gefunden werden."); }
            }
        }

        /// <summary>
        /// Hält die Script Schleife an und schaltet alle Ausgänge aus.
        /// </summary>
        private void stop()
        {
            // stop() takes the same lock as the running branch of start(). A pass already inside
            // that branch finishes its write first, and the next pass sees running_start false
            // before it touches any output.
            lock (multiswitch)
            {
                running_start = false;
                running_kontrolle = false;
                // All eight AmpPwm entries are cleared, not only those chosen in the output boxes,
                // so the write below turns every output off.
                multiswitch.AmpPwm[0x00] = 0;
                multiswitch.AmpPwm[0x01] = 0;
                multiswitch.AmpPwm[0x02] = 0;
                multiswitch.AmpPwm[0x03] = 0;
                multiswitch.AmpPwm[0x04] = 0;
                multiswitch.AmpPwm[0x05] = 0;
                multiswitch.AmpPwm[0x06] = 0;
                multiswitch.AmpPwm[0x07] = 0;
                // The write stays inside the lock, so no pass of start() can send its own levels
                // between the clearing and the sending.
                WriteUsbData(multiswitch, multiswitch_Rev141.TransferTypeRegister.OUTPUT);
            }
        }

        /// <summary>
        /// Die Control LED Schleife.
        /// </summary>
        private void kontrolle()
        {
            // The loop has no exit condition; threadShutdown aborts the thread.
            while (true)
            {
                // The LED blinks only while running_kontrolle is set and the control LED box is
                // ticked.
                if (running_kontrolle == true && aktiviertBox.Checked == true)
                {
                    // control_switch starts true, so the first toggle turns the chosen output on,
                    // and each later toggle flips it.
                    if (control_switch == true)
                    {
                        multiswitch.AmpPwm[((int)Ausgang6Box.Value)-1] = 26;
                        control_switch = false;
                    }
                    else
                    {
                        multiswitch.AmpPwm[((int)Ausgang6Box.Value)-1] = 0;
                        control_switch = true;
                    }
                    // The whole multiswitch structure is sent, so this write also carries the
                    // current levels of the outputs that start() set.
                    WriteUsbData(multiswitch, multiswitch_Rev141.TransferTypeRegister.OUTPUT);
                }
                // The pause is the box value in seconds, read before each sleep. With 3 the output
                // flips every 3 s, giving a full blink every 6 s. The box allows 1 to 10000, and
                // the sleep also runs while blinking is off, so a new value only applies after the
                // current pause ends.
                Thread.Sleep((int)kontrollBox.Value * 1000); 
            }
        }

        #endregion

        #region Form1 Funktionen

        /// <summary>
        /// Liest die config Datei ein.
        /// </summary>
        private void readConfig()
        {
            // The file name is relative, so it is looked up in the process's current directory.
            // Without the file the boxes keep their designer defaults.
            if (File.Exists("settings.ini"))
            {
                System.IO.StreamReader myFile = File.OpenText("settings.ini");
                // Each line is matched against the section headers. Any line that is not a known
                // header, including stray value lines, is skipped.
                while (!myFile.EndOfStream)
                {
                    string txt = myFile.ReadLine();
                    switch (txt)
                    {
                        case "[Autostart]":
                            // The value is on the line after the header. Anything other than 1 or
                            // 0 leaves the checkbox unchanged.
                            txt = myFile.ReadLine();
                            if (txt == "1")
                            {
                                asBox.Checked = true;
                            }
                            else if (txt == "0")
                            {
                                asBox.Checked = false;
                            }
                            break;
                        case "[RaumTemp]":
                            // A section's values follow in a fixed order, the same order
                            // writeConfig uses. Convert.ToInt32 throws FormatException on a
                            // non-numeric line. A line missing at end of file reads as null and
                            // becomes 0, which is below the minimum of 1 for the sensor and output
                            // boxes, so the Value setter throws ArgumentOutOfRangeException.
                            raumTempBox.Value = Convert.ToInt32(myFile.ReadLine());
                            raumSensor.Value =  Convert.ToInt32(myFile.ReadLine());
                            Ausgang1Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                        case "[WasserTemp]":
                            wasserTempBox.Value = Convert.ToInt32(myFile.ReadLine());
                            wasserSensor.Value = Convert.ToInt32(myFile.ReadLine());
                            Ausgang2Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                        case "[FuellstandHalbVoll]":
                            fsHalbBox.Value = Convert.ToInt32(myFile.ReadLine());
                            Ausgang3Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                        case "[FuellstandVoll]":
                            fsVollBox.Value = Convert.ToInt32(myFile.ReadLine());
                            Ausgang4Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                        case "[Durchfluss]":
                            DurchflussBox.Value = Convert.ToInt32(myFile.ReadLine());
                            Ausgang5Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                        case "[Kontrollsignal]":
                            // The seconds value comes first, then the 1/0 flag for aktiviertBox,
                            // then the output number, matching writeConfig.
                            kontrollBox.Value = Convert.ToInt32(myFile.ReadLine());
                            txt = myFile.ReadLine();
                            if (txt == "1")
                            {
                                aktiviertBox.Checked = true;
                            }
                            else if (txt == "0")
                            {
                                aktiviertBox.Checked = false;
                            }
                            Ausgang6Box.Value = Convert.ToInt32(myFile.ReadLine());
                            break;
                    }
                }
                myFile.Close();
            }
        }

        /// <summary>
        /// Schreibt die config Datei.
        /// </summary>
        private void writeConfig()
        {
            // CreateText replaces any existing settings.ini, so each save rewrites the whole file.
            System.IO.StreamWriter myFile = File.CreateText("settings.ini");
            myFile.WriteLine("[Autostart]");
            // Checked has only two states, so exactly one line of 1 or 0 follows the header.
            if (asBox.Checked == true)
            {
                myFile.WriteLine("1");
            }
            else if(asBox.Checked == false)
            {
                myFile.WriteLine("0");
            }
            
            myFile.WriteLine("[RaumTemp]");
            // Each value goes on its own line after its header, in the order readConfig reads them
            // back.
            myFile.WriteLine(raumTempBox.Value.ToString());
            myFile.WriteLine(raumSensor.Value.ToString());
            myFile.WriteLine(Ausgang1Box.Value.ToString());
            myFile.WriteLine("[WasserTemp]");
            myFile.WriteLine(wasserTempBox.Value.ToString());
            myFile.WriteLine(wasserSensor.Value.ToString());
            myFile.WriteLine(Ausgang2Box.Value.ToString());
            myFile.WriteLine("[FuellstandHalbVoll]");
            myFile.WriteLine(fsHalbBox.Value.ToString());
            myFile.WriteLine(Ausgang3Box.Value.ToString());
            myFile.WriteLine("[FuellstandVoll]");
            myFile.WriteLine(fsVollBox.Value.ToString());
            myFile.WriteLine(Ausgang4Box.Value.ToString());
            myFile.WriteLine("[Durchfluss]");
            myFile.WriteLine(DurchflussBox.Value.ToString());
            myFile.WriteLine(Ausgang5Box.Value.ToString());
            myFile.WriteLine("[Kontrollsignal]");
            myFile.WriteLine(kontrollBox.Value.ToString());
            if (aktiviertBox.Checked == true)
            {
                myFile.WriteLine("1");
            }
            else if(aktiviertBox.Checked == false)
            {
                myFile.WriteLine("0");
            }
            myFile.WriteLine(Ausgang6Box.Value.ToString());
            myFile.Close();
        }

        #endregion

        #region Eingabemaske

        /// <summary>
        /// Wird vor der Anzeige des neuen Formulars aufgerufen.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // readConfig must run before init, because init reads asBox and aktiviertBox to decide
            // whether to start running.
            readConfig();

            init();

            // The threads start only after init has set AE_index and MS_index, because start()
            // checks those indices once, when it is entered.
            ThreadStart kthreadDelegate = new ThreadStart(kontrolle);
            t_kontrolle = new Thread(kthreadDelegate);
            // Threads created this way are foreground threads by default, so the process keeps
            // running until threadShutdown aborts them.
            t_kontrolle.Start();

            ThreadStart threadDelegate = new ThreadStart(start);
            t_start = new Thread(threadDelegate);
            t_start.Start();
        }

        /// <summary>
        /// Wird beim Schließen des Formulars aufgerufen.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The threads are stopped before the HID connection is shut down, so no loop writes to
            // a closed connection.
            threadShutdown();

            // Saves whatever the boxes hold at closing time, including edits made while stopped.
            writeConfig();

            UsbHid.HidShutdown();

            // Closing the main form ends Application.Run. Under Mono, Application.Exit here raised
            // FormClosing again from within itself, without end, until the stack overflowed.
        }

        /// <summary>
        /// Event Handler, wenn die Fensteranzeige des Steuerelements geändert wird
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            // Only minimizing is handled here. Restoring is done by the tray double-click or by
            // the Restore menu item.
            if (FormWindowState.Minimized == this.WindowState)
            {
                // Minimiere Fenster
                this.Hide();
                notifyIcon1.Visible = true;

                // Icon auf start oder stop ändern
                if(running_start == false)
                {
                    // The tray icon follows running_start: the stop icon while idle, the start
                    // icon while switching.
                    notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.stop.ico"));
                }
                else
                {
                    notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.start.ico"));
                }
            }
        }

        /// <summary>
        /// Eventhandler wenn ein Doppelklick auf das Systray Icon liegt
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // The window is shown before its state is set back to Normal. The tray icon is hidden
            // while the window is open.
            this.Show();
            notifyIcon1.Visible = false;
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Eventhandler Menu Restore
        /// </summary>
        private void Restore_Click(object sender, EventArgs e)
        {
            this.Show();
            notifyIcon1.Visible = false;
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Eventhandler Menu Aquaero2Multiswitch Beenden
        /// </summary>
        private void Aquaero2MultiswitchBeenden_Click(object sender, EventArgs e)
        {
            // Same shutdown order as Form1_FormClosing: the threads first, then the settings, then
            // the HID connection.
            threadShutdown();

            writeConfig();

            UsbHid.HidShutdown();

            // The tray icon is hidden before Application.Exit, so it is removed while the process
            // ends.
            notifyIcon1.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// Eventhandler Menu Start Button
        /// </summary>
        private void startButton_Click(object sender, EventArgs e)
        {
            // Only the flag is set. start() picks it up on its next pass, up to two seconds later,
            // and then also sets running_kontrolle from the checkbox.
            running_start = true;
            notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.start.ico"));
        }

        /// <summary>
        /// Eventhandler Menu Stop Button
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            // stop() clears both flags and turns every output off at once, without waiting for the
            // next pass.
            notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.stop.ico"));
            stop();
        }

        /// <summary>
        /// Eventhandler Systray Start starten
        /// </summary>
        private void StartProgram_Click(object sender, EventArgs e)
        {
            // Same as the Start button, for use from the tray while the window is hidden.
            running_start = true;
            notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.start.ico"));
        }

        /// <summary>
        /// Eventhandler Systray Stop stoppen
        /// </summary>
        private void StopProgram_Click(object sender, EventArgs e)
        {
            // Same as the Stop button, for use from the tray menu.
            notifyIcon1.Icon = new Icon(assembly.GetManifestResourceStream("Aquaero2Multiswitch.stop.ico"));
            stop();
        }

        #endregion

        #region Application Shutdown

        /// <summary>
        /// Beendet alle Threads
        /// </summary>
        private void threadShutdown()
        {
            // The null checks cover a close that happens before Form1_Load has created the
            // threads. IsAlive skips t_start when it has already ended because a device was
            // missing.
            if (t_start != null)
            {
                if (t_start.IsAlive)
                {
                    t_start.Abort();
                }
            }
            if (t_kontrolle != null)
            {
                if (t_kontrolle.IsAlive)
                {
                    t_kontrolle.Abort();
                }
            }
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Die benutzerdefinierte Dispose()-Methode, die die verbleibende
        /// Komponentenliste bereinigt.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components contains the tray icon and its context menu, both created with it as
            // their container, so they are disposed along with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.aeBox = new System.Windows.Forms.GroupBox();
            this.aktiviertBox = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.kontrollBox = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.labelDurchfluss = new System.Windows.Forms.Label();
            this.labelFsVo = new System.Windows.Forms.Label();
            this.labelFsHV = new System.Windows.Forms.Label();
            this.labelWasser = new System.Windows.Forms.Label();
            this.labelRaum = new System.Windows.Forms.Label();
            this.wasserSensor = new System.Windows.Forms.NumericUpDown();
            this.raumSensor = new System.Windows.Forms.NumericUpDown();
            this.label44 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.fsHalbBox = new System.Windows.Forms.NumericUpDown();
            this.fsVollBox = new System.Windows.Forms.NumericUpDown();
            this.DurchflussBox = new System.Windows.Forms.NumericUpDown();
            this.wasserTempBox = new System.Windows.Forms.NumericUpDown();
            this.raumTempBox = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.controlBox = new System.Windows.Forms.GroupBox();
            this.asBox = new System.Windows.Forms.CheckBox();
            this.stopButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.msBox = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.Ausgang6Box = new System.Windows.Forms.NumericUpDown();
            this.Ausgang3Box = new System.Windows.Forms.NumericUpDown();
            this.Ausgang4Box = new System.Windows.Forms.NumericUpDown();
            this.Ausgang5Box = new System.Windows.Forms.NumericUpDown();
            this.Ausgang2Box = new System.Windows.Forms.NumericUpDown();
            this.Ausgang1Box = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.StartProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.StopProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.Restore = new System.Windows.Forms.ToolStripMenuItem();
            this.Aquaero2MultiswitchBeenden = new System.Windows.Forms.ToolStripMenuItem();
            this.aeBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontrollBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasserSensor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.raumSensor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fsHalbBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fsVollBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DurchflussBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasserTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.raumTempBox)).BeginInit();
            this.controlBox.SuspendLayout();
            this.msBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang6Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang3Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang4Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang5Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang2Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang1Box)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // aeBox
            // 
            this.aeBox.Controls.Add(this.aktiviertBox);
            this.aeBox.Controls.Add(this.label13);
            this.aeBox.Controls.Add(this.kontrollBox);
            this.aeBox.Controls.Add(this.label12);
            this.aeBox.Controls.Add(this.labelDurchfluss);
            this.aeBox.Controls.Add(this.labelFsVo);
            this.aeBox.Controls.Add(this.labelFsHV);
            this.aeBox.Controls.Add(this.labelWasser);
            this.aeBox.Controls.Add(this.labelRaum);
            this.aeBox.Controls.Add(this.wasserSensor);
            this.aeBox.Controls.Add(this.raumSensor);
            this.aeBox.Controls.Add(this.label44);
            this.aeBox.Controls.Add(this.label43);
            this.aeBox.Controls.Add(this.label45);
            this.aeBox.Controls.Add(this.label42);
            this.aeBox.Controls.Add(this.label41);
            this.aeBox.Controls.Add(this.fsHalbBox);
            this.aeBox.Controls.Add(this.fsVollBox);
            this.aeBox.Controls.Add(this.DurchflussBox);
            this.aeBox.Controls.Add(this.wasserTempBox);
            this.aeBox.Controls.Add(this.raumTempBox);
            this.aeBox.Controls.Add(this.label5);
            this.aeBox.Controls.Add(this.label4);
            this.aeBox.Controls.Add(this.label3);
            this.aeBox.Controls.Add(this.label2);
            this.aeBox.Controls.Add(this.label1);
            this.aeBox.Location = new System.Drawing.Point(12, 12);
            this.aeBox.Name = "aeBox";
            this.aeBox.Size = new System.Drawing.Size(382, 187);
            this.aeBox.TabIndex = 0;
            this.aeBox.TabStop = false;
            this.aeBox.Text = "Aquaero";
            // 
            // aktiviertBox
            // 
            this.aktiviertBox.AutoSize = true;
            this.aktiviertBox.Location = new System.Drawing.Point(300, 158);
            this.aktiviertBox.Name = "aktiviertBox";
            this.aktiviertBox.Size = new System.Drawing.Size(64, 17);
            this.aktiviertBox.TabIndex = 8;
            this.aktiviertBox.Text = "Aktiviert";
            this.aktiviertBox.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(204, 159);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(71, 13);
            this.label13.TabIndex = 29;
            this.label13.Text = "s / Schaltung";
            // 
            // kontrollBox
            // 
            this.kontrollBox.Location = new System.Drawing.Point(131, 157);
            this.kontrollBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.kontrollBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.kontrollBox.Name = "kontrollBox";
            this.kontrollBox.Size = new System.Drawing.Size(64, 20);
            this.kontrollBox.TabIndex = 5;
            this.kontrollBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 159);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 13);
            this.label12.TabIndex = 27;
            this.label12.Text = "Kontrollsignal:";
            // 
            // labelDurchfluss
            // 
            this.labelDurchfluss.AutoSize = true;
            this.labelDurchfluss.Location = new System.Drawing.Point(297, 133);
            this.labelDurchfluss.Name = "labelDurchfluss";
            this.labelDurchfluss.Size = new System.Drawing.Size(67, 13);
            this.labelDurchfluss.TabIndex = 26;
            this.labelDurchfluss.Text = "Aktuell: 0 l/h";
            // 
            // labelFsVo
            // 
            this.labelFsVo.AutoSize = true;
            this.labelFsVo.Location = new System.Drawing.Point(297, 107);
            this.labelFsVo.Name = "labelFsVo";
            this.labelFsVo.Size = new System.Drawing.Size(62, 13);
            this.labelFsVo.TabIndex = 25;
            this.labelFsVo.Text = "Aktuell: 0 %";
            // 
            // labelFsHV
            // 
            this.labelFsHV.AutoSize = true;
            this.labelFsHV.Location = new System.Drawing.Point(297, 81);
            this.labelFsHV.Name = "labelFsHV";
            this.labelFsHV.Size = new System.Drawing.Size(62, 13);
            this.labelFsHV.TabIndex = 24;
            this.labelFsHV.Text = "Aktuell: 0 %";
            // 
            // labelWasser
            // 
            this.labelWasser.AutoSize = true;
            this.labelWasser.Location = new System.Drawing.Point(297, 55);
            this.labelWasser.Name = "labelWasser";
            this.labelWasser.Size = new System.Drawing.Size(80, 13);
            this.labelWasser.TabIndex = 23;
            this.labelWasser.Text = "Aktuell: 0,00 °C";
            // 
            // labelRaum
            // 
            this.labelRaum.AutoSize = true;
            this.labelRaum.Location = new System.Drawing.Point(297, 27);
            this.labelRaum.Name = "labelRaum";
            this.labelRaum.Size = new System.Drawing.Size(80, 13);
            this.labelRaum.TabIndex = 22;
            this.labelRaum.Text = "Aktuell: 0,00 °C";
            // 
            // wasserSensor
            // 
            this.wasserSensor.Location = new System.Drawing.Point(261, 53);
            this.wasserSensor.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.wasserSensor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.wasserSensor.Name = "wasserSensor";
            this.wasserSensor.Size = new System.Drawing.Size(30, 20);
            this.wasserSensor.TabIndex = 7;
            this.wasserSensor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.wasserSensor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // raumSensor
            // 
            this.raumSensor.Location = new System.Drawing.Point(261, 25);
            this.raumSensor.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.raumSensor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.raumSensor.Name = "raumSensor";
            this.raumSensor.Size = new System.Drawing.Size(30, 20);
            this.raumSensor.TabIndex = 6;
            this.raumSensor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.raumSensor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(204, 107);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(65, 13);
            this.label44.TabIndex = 21;
            this.label44.Text = "% oder mehr";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(204, 81);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(65, 13);
            this.label43.TabIndex = 20;
            this.label43.Text = "% oder mehr";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(204, 133);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(70, 13);
            this.label45.TabIndex = 19;
            this.label45.Text = "l/h oder mehr";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(201, 55);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(63, 13);
            this.label42.TabIndex = 18;
            this.label42.Text = "°C - Sensor:";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(201, 27);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(63, 13);
            this.label41.TabIndex = 17;
            this.label41.Text = "°C - Sensor:";
            // 
            // fsHalbBox
            // 
            this.fsHalbBox.Location = new System.Drawing.Point(131, 79);
            this.fsHalbBox.Name = "fsHalbBox";
            this.fsHalbBox.Size = new System.Drawing.Size(64, 20);
            this.fsHalbBox.TabIndex = 2;
            // 
            // fsVollBox
            // 
            this.fsVollBox.Location = new System.Drawing.Point(131, 105);
            this.fsVollBox.Name = "fsVollBox";
            this.fsVollBox.Size = new System.Drawing.Size(64, 20);
            this.fsVollBox.TabIndex = 3;
            // 
            // DurchflussBox
            // 
            this.DurchflussBox.Location = new System.Drawing.Point(131, 131);
            this.DurchflussBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.DurchflussBox.Name = "DurchflussBox";
            this.DurchflussBox.Size = new System.Drawing.Size(64, 20);
            this.DurchflussBox.TabIndex = 4;
            // 
            // wasserTempBox
            // 
            this.wasserTempBox.Location = new System.Drawing.Point(131, 53);
            this.wasserTempBox.Name = "wasserTempBox";
            this.wasserTempBox.Size = new System.Drawing.Size(64, 20);
            this.wasserTempBox.TabIndex = 1;
            // 
            // raumTempBox
            // 
            this.raumTempBox.Location = new System.Drawing.Point(131, 25);
            this.raumTempBox.Name = "raumTempBox";
            this.raumTempBox.Size = new System.Drawing.Size(64, 20);
            this.raumTempBox.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 133);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Durchfluss:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 107);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Füllstand voll:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Füllstand halb voll:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Wasser Temperatur über:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Raum Temperatur unter:";
            // 
            // controlBox
            // 
            this.controlBox.Controls.Add(this.asBox);
            this.controlBox.Controls.Add(this.stopButton);
            this.controlBox.Controls.Add(this.startButton);
            this.controlBox.Location = new System.Drawing.Point(12, 205);
            this.controlBox.Name = "controlBox";
            this.controlBox.Size = new System.Drawing.Size(487, 53);
            this.controlBox.TabIndex = 2;
            this.controlBox.TabStop = false;
            this.controlBox.Text = "Control";
            // 
            // asBox
            // 
            this.asBox.AutoSize = true;
            this.asBox.Location = new System.Drawing.Point(90, 23);
            this.asBox.Name = "asBox";
            this.asBox.Size = new System.Drawing.Size(118, 17);
            this.asBox.TabIndex = 2;
            this.asBox.Text = "Autostart im Systray";
            this.asBox.UseVisualStyleBackColor = true;
            // 
            // stopButton
            // 
            this.stopButton.Location = new System.Drawing.Point(403, 19);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 3;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(9, 19);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // msBox
            // 
            this.msBox.Controls.Add(this.label11);
            this.msBox.Controls.Add(this.Ausgang6Box);
            this.msBox.Controls.Add(this.Ausgang3Box);
            this.msBox.Controls.Add(this.Ausgang4Box);
            this.msBox.Controls.Add(this.Ausgang5Box);
            this.msBox.Controls.Add(this.Ausgang2Box);
            this.msBox.Controls.Add(this.Ausgang1Box);
            this.msBox.Controls.Add(this.label10);
            this.msBox.Controls.Add(this.label9);
            this.msBox.Controls.Add(this.label8);
            this.msBox.Controls.Add(this.label7);
            this.msBox.Controls.Add(this.label6);
            this.msBox.Location = new System.Drawing.Point(400, 12);
            this.msBox.Name = "msBox";
            this.msBox.Size = new System.Drawing.Size(100, 187);
            this.msBox.TabIndex = 1;
            this.msBox.TabStop = false;
            this.msBox.Text = "Multiswitch";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 159);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 13);
            this.label11.TabIndex = 14;
            this.label11.Text = "Ausgang";
            // 
            // Ausgang6Box
            // 
            this.Ausgang6Box.Location = new System.Drawing.Point(61, 157);
            this.Ausgang6Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang6Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang6Box.Name = "Ausgang6Box";
            this.Ausgang6Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang6Box.TabIndex = 6;
            this.Ausgang6Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang6Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Ausgang3Box
            // 
            this.Ausgang3Box.Location = new System.Drawing.Point(61, 79);
            this.Ausgang3Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang3Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang3Box.Name = "Ausgang3Box";
            this.Ausgang3Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang3Box.TabIndex = 3;
            this.Ausgang3Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang3Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Ausgang4Box
            // 
            this.Ausgang4Box.Location = new System.Drawing.Point(61, 105);
            this.Ausgang4Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang4Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang4Box.Name = "Ausgang4Box";
            this.Ausgang4Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang4Box.TabIndex = 4;
            this.Ausgang4Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang4Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Ausgang5Box
            // 
            this.Ausgang5Box.Location = new System.Drawing.Point(61, 131);
            this.Ausgang5Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang5Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang5Box.Name = "Ausgang5Box";
            this.Ausgang5Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang5Box.TabIndex = 5;
            this.Ausgang5Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang5Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Ausgang2Box
            // 
            this.Ausgang2Box.Location = new System.Drawing.Point(61, 53);
            this.Ausgang2Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang2Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang2Box.Name = "Ausgang2Box";
            this.Ausgang2Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang2Box.TabIndex = 2;
            this.Ausgang2Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang2Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Ausgang1Box
            // 
            this.Ausgang1Box.Location = new System.Drawing.Point(61, 25);
            this.Ausgang1Box.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.Ausgang1Box.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Ausgang1Box.Name = "Ausgang1Box";
            this.Ausgang1Box.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Ausgang1Box.Size = new System.Drawing.Size(30, 20);
            this.Ausgang1Box.TabIndex = 1;
            this.Ausgang1Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ausgang1Box.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 55);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Ausgang";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 81);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(49, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Ausgang";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 107);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Ausgang";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 133);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Ausgang";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Ausgang";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Aquaero2Multiswitch 1.0";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartProgram,
            this.StopProgram,
            this.Restore,
            this.Aquaero2MultiswitchBeenden});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(230, 92);
            // 
            // StartProgram
            // 
            this.StartProgram.Name = "StartProgram";
            this.StartProgram.Size = new System.Drawing.Size(229, 22);
            this.StartProgram.Text = "Start";
            this.StartProgram.Click += new System.EventHandler(this.StartProgram_Click);
            // 
            // StopProgram
            // 
            this.StopProgram.Name = "StopProgram";
            this.StopProgram.Size = new System.Drawing.Size(229, 22);
            this.StopProgram.Text = "Stop";
            this.StopProgram.Click += new System.EventHandler(this.StopProgram_Click);
            // 
            // Restore
            // 
            this.Restore.Name = "Restore";
            this.Restore.Size = new System.Drawing.Size(229, 22);
            this.Restore.Text = "Restore";
            this.Restore.Click += new System.EventHandler(this.Restore_Click);
            // 
            // Aquaero2MultiswitchBeenden
            // 
            this.Aquaero2MultiswitchBeenden.Name = "Aquaero2MultiswitchBeenden";
            this.Aquaero2MultiswitchBeenden.Size = new System.Drawing.Size(229, 22);
            this.Aquaero2MultiswitchBeenden.Text = "Aquaero2Multiswitch Beenden";
            this.Aquaero2MultiswitchBeenden.Click += new System.EventHandler(this.Aquaero2MultiswitchBeenden_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 268);
            this.Controls.Add(this.aeBox);
            this.Controls.Add(this.msBox);
            this.Controls.Add(this.controlBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Aquaero2Multiswitch";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.aeBox.ResumeLayout(false);
            this.aeBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontrollBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasserSensor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.raumSensor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fsHalbBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fsVollBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DurchflussBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasserTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.raumTempBox)).EndInit();
            this.controlBox.ResumeLayout(false);
            this.controlBox.PerformLayout();
            this.msBox.ResumeLayout(false);
            this.msBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang6Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang3Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang4Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang5Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang2Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Ausgang1Box)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

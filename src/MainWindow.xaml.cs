/*
 * A WPF window that links an IT100 object on the configured serial port to a set of labels that
 * show the panel's state, and keeps a log of all traffic. Buttons build write commands and push
 * them into the write subject. Nested observers on the read and write subjects log every message,
 * and the read observer also switches on the three-digit command code to recolour zone, partition
 * and LED labels through Dispatcher.Invoke. Zone and partition labels exist only after a label
 * broadcast builds them, so status handlers check for null first. A 500 ms timer blinks LED labels
 * that the LED handler has marked as flashing, and a replay path can feed logged lines through
 * fresh subjects.
 */
namespace DSCAlarmPanel
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.IO;
    using it100;
    using it100.commands.read;
    using it100.commands.util;
    using it100.commands.write;
    using it100.observe;
    using System.Windows.Threading;
    using System.Threading;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Properties

        /// <summary>
        /// Assigned before WithSerialPort and Connect run, so it stays non-null even when either of
        /// them throws; Closing then still calls Disconnect on it.
        /// </summary>
        private IT100 it_100 = null;
        /// <summary>
        /// Opened in append mode from the CommandLogFile setting. It stays null when the setting is
        /// empty or opening fails, and AddToLog then writes to the list box only. The writer also
        /// serves as the lock object for file writes.
        /// </summary>
        private StreamWriter commands = null;
        /// <summary>
        /// Taken from it_100 after a successful connect, or replaced by a fresh subject in Replay.
        /// It stays null when the connect fails.
        /// </summary>
        private PublishSubject<ReadCommand> readObservable;
        /// <summary>
        /// Button handlers and the code-request handler push commands here, and WriteCommands logs
        /// each one it receives.
        /// </summary>
        private PublishSubject<WriteCommand> writeObservable;
        /// <summary>
        /// Kept only so that Closing can dispose the subscription.
        /// </summary>
        private IDisposable subscribeRead;
        private IDisposable subscribeWrite;
        /// <summary>
        /// Built over both subjects. The 570 handler reads zone and partition label text from it,
        /// so it must exist before such a message is handled.
        /// </summary>
        private Labels labels;

        /// <summary>
        /// Indexed by zone number minus one. Slots stay null until a 570 broadcast with label code
        /// 151 builds them, and may stay null past the cut-off that the broadcast loop finds.
        /// </summary>
        Label[] zones = new Label[64];
        /// <summary>
        /// Indexed by partition number minus one and filled the same way as zones, so status
        /// handlers null-check each slot.
        /// </summary>
        Label[] partitions = new Label[8];
        /// <summary>
        /// Indexed by LED number minus one. The constructor fills all nine slots, so the 903
        /// handler and Timer_Tick use them without null checks.
        /// </summary>
        Label[] leds = new Label[9];
        private DispatcherTimer timer;

        /// <summary>
        /// Flipped on every tick. Either branch in Timer_Tick performs the same swap, so this value
        /// does not change what a tick does.
        /// </summary>
        private bool blinkOn = false;
        #endregion

        #region Initialization and Closing

        /// <summary>
        /// Order matters here. The leds array is filled before the timer starts because Timer_Tick
        /// walks it. The command log opens before the connect so that connect errors can reach the
        /// file. If the connect fails, the early return leaves the subjects null.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // The order here sets the LED numbering: LED 1 is lblReady and LED 9 is lblAC,
            // matching Led.Number - 1 in the 903 handler.
            leds[0] = lblReady;
            leds[1] = lblArmed;
            leds[2] = lblMemory;
            leds[3] = lblBypass;
            leds[4] = lblTrouble;
            leds[5] = lblProgram;
            leds[6] = lblFire;
            leds[7] = lblLight;
            leds[8] = lblAC;

            timer = new DispatcherTimer();
            timer.Tick += Timer_Tick;
            // A 500 ms tick makes each flashing LED invert its colours twice a second.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            timer.Start();

            // Replay is driven by this button, and it starts hidden.
            Button_Replay.Visibility = System.Windows.Visibility.Hidden;

            try
            {
                string commandLog = Properties.Settings.Default.CommandLogFile;
                // An empty setting means no command log. The true argument makes StreamWriter
                // append to an existing file.
                if(commandLog != "")
                    commands = new StreamWriter(commandLog, true);
            }
            catch(Exception ex)
            {
                // commands is still null at this point, so the failure reaches only the on-screen
                // list.
                AddToLog("Open", ex.Message);
            }
            
            try
            {
                this.it_100 = new IT100();
                this.it_100.WithSerialPort(Properties.Settings.Default.COMPort);
                // The RawLogFile setting is handed to Connect.
                this.it_100.Connect(Properties.Settings.Default.RawLogFile);
            }
            catch(Exception ex)
            {
                AddToLog("Fatal", ex.Message);
                // Returning here skips the subscriptions, so readObservable, writeObservable and
                // labels stay null. Any button handler then throws inside its try, and the
                // exception is logged.
                return;
            }

            this.readObservable = this.it_100.ReadObservable;
            this.writeObservable = this.it_100.WriteObservable;
            this.subscribeRead = this.readObservable.Subscribe(new ReadCommands(this));
            this.subscribeWrite = this.writeObservable.Subscribe(new WriteCommands(this));
            this.labels = new Labels(this.readObservable, this.writeObservable);
        }

        /// <summary>
        /// Subscriptions are disposed first, then the port is disconnected, and the log writer is
        /// closed last, so observer callbacks are stopped before the writer they use is closed.
        /// </summary>
        private void DSCAlarmPanel_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.subscribeRead != null)
                this.subscribeRead.Dispose();
            if (this.subscribeWrite != null)
                this.subscribeWrite.Dispose();
            if (this.it_100 != null)
                this.it_100.Disconnect();
            
            if (commands != null)
            {
                // Flush pushes buffered lines to disk before Close releases the file.
                commands.Flush();
                commands.Close();
            }
        }

        /// <summary>
        /// A trailing space in an LED label's content marks it as flashing; the 903 handler adds or
        /// removes that space. Each tick swaps the label's Foreground and Background, so a flashing
        /// LED alternates between its colour and black text every 500 ms.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            foreach(Label led in leds)
                if(led.Content.ToString().Substring(led.Content.ToString().Length-1) == " ")
                    if (blinkOn)
                    {
                        Brush c = led.Foreground;
                        led.Foreground = led.Background;
                        led.Background = c;
                    }
                    else
                    {
                        Brush c = led.Foreground;
                        led.Foreground = led.Background;
                        led.Background = c;
                    }

            blinkOn = !blinkOn;
        }
        #endregion

        #region Button Handling

        /// <summary>
        /// Sends the local clock time from DateTime.Now. Any exception while building or sending
        /// the command is logged.
        /// </summary>
        private void Button_SetTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.writeObservable.OnNext(new SetDateAndTimeCommand(DateTime.Now));
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Problem setting date and time. " + ex.Message);
            }
        }

        private void Button_Execute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The raw text box content becomes the command. An exception from building or
                // sending it is logged as an invalid command.
                WriteCommand cmd = new WriteCommand(this.txtCommand.Text);
                this.writeObservable.OnNext(cmd);
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Invalid command. " + ex.Message);
            }
        }

        /// <summary>
        /// Every character is checked before anything is sent, so one unknown key sends nothing.
        /// Each key is sent as its key press followed by a BREAK key press, and a comma waits 500
        /// ms. For example, "12,3" sends 1, BREAK, 2, BREAK, waits, then sends 3, BREAK.
        /// </summary>
        private void Button_Send_Click(object sender, RoutedEventArgs e)
        {
            bool error = false;
            KeyPressCommand kpc = new KeyPressCommand();
            KeyPressCommand kpcEnd = new KeyPressCommand(Key.BREAK);

            foreach(char c in txtKeys.Text)
            {
                // The loop does not stop at the first bad character, so every unknown character is
                // logged. A comma is allowed because the send loop treats it as a pause.
                if (Key.fromAsciiChar(c) == null && c != ',')
                {
                    AddToLog("Error", "Unknown Key Code: '" + c + "'");
                    error = true;
                }
            }

            if(!error)
                try
                {
                    foreach(char c in txtKeys.Text)
                    {
                        if (c == ',')
                            Thread.Sleep(500);
                        else
                        {
                            // The same kpc object is reused for every key, with only KeyData
                            // changed before each send.
                            kpc.KeyData = Key.fromAsciiChar(c);

                            this.writeObservable.OnNext(kpc);
                            this.writeObservable.OnNext(kpcEnd);
                        }
                    }
                }
                catch(Exception ex)
                {
                    AddToLog("Error", "Problem sending keys. " + ex.Message);
                }
        }

        private void Button_Arm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-numeric partition makes int.Parse throw, and the catch logs it.
                int partition = int.Parse(this.txtPartition.Text);
                WriteCommand cmd = null;

                // The checks run in order: code, stay, away, immediate. The first checked radio
                // button picks the arm command, and only the code variant uses txtCode.
                if(rbCode.IsChecked.Value)
                    cmd = new PartitionArmWithCodeCommand(partition, this.txtCode.Text);
                else if(rbStay.IsChecked.Value)
                    cmd = new PartitionArmStayCommand(partition);
                else if(rbAway.IsChecked.Value)
                    cmd = new PartitionArmAwayCommand(partition);
                else if(rbImmediate.IsChecked.Value)
                    cmd = new PartitionArmNoEntryDelayCommand(partition);

                this.writeObservable.OnNext(cmd);
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Invalid partition or code for arm command. " + ex.Message);
            }
        }

        private void Button_Disarm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int partition = int.Parse(this.txtPartition.Text);
                // Disarm always carries the code from txtCode together with the parsed partition.
                this.writeObservable.OnNext(new PartitionDisarmCommand(partition, this.txtCode.Text));
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Invalid partition or code for disarm command. " + ex.Message);
            }
        }

        private void Button_Fire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The fire, ambulance and panic buttons differ only in the PanicAlarmType they
                // pass.
                this.writeObservable.OnNext(new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.FIRE));
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Problem sending fire alarm. " + ex.Message);
            }
        }

        private void Button_Ambulance_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.writeObservable.OnNext(new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.AMBULANCE));
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Problem sending ambulance alarm. " + ex.Message);
            }
        }

        private void Button_Panic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.writeObservable.OnNext(new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.PANIC));
            }
            catch(Exception ex)
            {
                AddToLog("Error", "Problem sending panic alarm. " + ex.Message);
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Can be called from the serial thread of the observers. Only the list box update is
        /// marshalled to the UI thread. The file write runs on the calling thread, under a lock.
        /// </summary>
        public void AddToLog(string source, string message)
        {
            // The lock serialises file writes that come from the serial thread and from the UI
            // thread. Each line holds the time in the sortable "s" format, then the source and the
            // message.
            if(this.commands != null)
                lock (this.commands)
                    commands.WriteLine("[{1:s}] {0}: {2}", source, DateTime.Now, message);
            
            // Invoke blocks the caller until the UI thread has run the update. The newest entry
            // goes on top, and past 100 entries the bottom (oldest) one is removed.
            this.Dispatcher.Invoke(() =>
            {
                lbLog.Items.Insert(0, source + ": " + message );
                if (lbLog.Items.Count > 100)
                    lbLog.Items.RemoveAt(lbLog.Items.Count - 1);
            });
        }

        /// <summary>
        /// Selects all the text whenever a text box gains focus, so typing replaces the old value.
        /// </summary>
        private void GotFocus_(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// On the first click into an unfocused box, the click is marked handled and focus is set
        /// by code. Without this, the click would place the caret and undo the select-all from
        /// GotFocus_. Later clicks behave normally.
        /// </summary>
        private void PreviewMouseLeftButtonDown_(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox tb = ((TextBox)sender);
            if (!tb.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                tb.Focus();
            }
        }

        #endregion

        #region Observer Classes

        /// <summary>
        /// Observes the read subject. Each panel message is logged, and then its command code picks
        /// a UI update.
        /// </summary>
        class ReadCommands : IObserver<ReadCommand>
        {
            protected MainWindow m_form = null;

            public ReadCommands(MainWindow form)
            {
                this.m_form = form;
            }

            void IObserver<ReadCommand>.OnCompleted()
            {
            }

            /// <summary>
            /// The full exception text, including the stack trace, goes to the log.
            /// </summary>
            void IObserver<ReadCommand>.OnError(Exception error)
            {
                this.m_form.AddToLog("Error", error.ToString());
            }

            void IObserver<ReadCommand>.OnNext(ReadCommand value)
            {
                m_form.AddToLog("Read", value.ToString());

                // Each case casts the value to the command type its code is expected to carry,
                // such as BaseZoneCommand or BasePartitionCommand. A value of another type makes
                // that cast throw.
                switch (value.CommandCode)
                {
                    case "901":     //lcd update
                        this.m_form.Dispatcher.Invoke(
                            () => { this.m_form.lblDisplay.Content = ((LCDUpdateCommand)value).LCDData; }
                            );
                        break;
                    case "570":     //global label update
                        // Labels are built only for label code 151. Any other code is logged and
                        // nothing else happens.
                        if (((BroadcastLabelsCommand)value).LabelCode == 151)
                        {
                            int index;
                            String labelText;
                            for (index = 0; index < 64; index++)
                            {
                                // Zones 1 to 8 are always built. From zone 9 on, the loop stops at
                                // the first zone whose label text is 10 characters or shorter, and
                                // index then holds the count built. If zones 1 to 12 have longer
                                // labels and zone 13 does not, index ends at 12.
                                if ((labelText = this.m_form.labels.GetZoneLabel(index + 1)).Length <= 10 && index >= 8)
                                    break;

                                // Labels are laid out four per row, 120 px apart from x = 300,
                                // with rows 50 px apart from y = 10. Zone 6 (index 5) lands in
                                // column 1, row 1, at margin (420, 60). The text is split after 16
                                // characters into two lines.
                                this.m_form.Dispatcher.Invoke(
                                    () => {
                                        // The lambda captures index and labelText, but Invoke runs
                                        // it at once, so the values still match this loop pass.
                                        Label zoneLabel = new Label
                                        {
                                            Content = labelText.Substring(0, Math.Min(16, labelText.Length)) + "\n" + labelText.Substring(Math.Min(16, labelText.Length)),
                                            Height = 40,
                                            Width = 110,
                                            VerticalAlignment = VerticalAlignment.Top, 
                                            HorizontalAlignment = HorizontalAlignment.Left, 
                                            Margin = new Thickness(300 + 120 * (index % 4), 10 + 50 * (index / 4), 0, 0),
                                            HorizontalContentAlignment = HorizontalAlignment.Center,
                                            BorderBrush = Brushes.Black,
                                            BorderThickness = new Thickness(1),
                                            FontFamily = new System.Windows.Media.FontFamily("Consolas")                                                    
                                        };
                                        this.m_form.zones[index] = zoneLabel;
                                        this.m_form.grid.Children.Add(zoneLabel);
                                    }
                                );
                            }

                            // Rounds the zone count up to a multiple of four so that partitions
                            // start on a fresh row. A count of 10 gives 13/4*4 = 12, and a count
                            // of 12 gives 15/4*4 = 12.
                            int offset = (index + 3) / 4 * 4;
                            // Partition 1 is always built. The loop stops at the first later
                            // partition whose label text is 11 characters or shorter.
                            for (index = 0; index < 8; index++ ) //update to partitions
                                if ((labelText = this.m_form.labels.GetPartitionLabel(index + 1)).Length <= 11 && index != 0)
                                    break;
                                else
                                    this.m_form.Dispatcher.Invoke(
                                        () => {
                                            // Partition index i takes grid slot i + offset. With
                                            // offset 12, partition 1 sits at column 0, row 3, at
                                            // margin (300, 160).
                                            Label partitionLabel = new Label
                                            {
                                                Content = labelText.Substring(0, Math.Min(16, labelText.Length)) + "\n" + labelText.Substring(Math.Min(16, labelText.Length)),
                                                Height = 40,
                                                Width = 110,
                                                VerticalAlignment = VerticalAlignment.Top,
                                                HorizontalAlignment = HorizontalAlignment.Left,
                                                Margin = new Thickness(300 + 120 * ((index + offset) % 4), 10 + 50 * ((index + offset) / 4), 0, 0),
                                                HorizontalContentAlignment = HorizontalAlignment.Center,
                                                BorderBrush = Brushes.Black,
                                                BorderThickness = new Thickness(1),
                                                FontFamily = new System.Windows.Media.FontFamily("Consolas")
                                            };
                                            this.m_form.partitions[index] = partitionLabel;
                                            this.m_form.grid.Children.Add(partitionLabel);
                                        }
                                    );

                            // Once the labels are built, a status request is sent, so any status
                            // replies that follow are applied to the new labels.
                            this.m_form.writeObservable.OnNext(new StatusRequestCommand());
                        }
                        break;
                    case "609":     //zone open
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                // Zone numbers are 1-based. The null check skips zones that no
                                // broadcast has built. Open is blue, open restore green, alarm
                                // yellow and alarm restore orange.
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null)
                                    zone.BorderBrush = Brushes.Blue;
                            }
                            );
                        break;
                    case "610":     //zone open restore
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null) zone.BorderBrush = Brushes.Green;
                            }
                            );
                        break;
                    case "601":     //zone alarm
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null) zone.BorderBrush = Brushes.Yellow;
                            }
                            );
                        break;
                    case "602":     //zone alarm restore
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null) zone.BorderBrush = Brushes.Orange;
                            }
                            );
                        break;
                    case "651":     //partition disarmed
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                // Partition states are shown in the background colour: blue for
                                // 651, green for 650, 653, 655 and 750, yellow for the delay
                                // starts, orange for the armed codes 652 and 700 to 702, and red
                                // for 654.
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null) partition.Background = Brushes.Blue;
                            }
                            );
                        break;
                    case "750":
                    case "655":
                    case "653":
                    case "650":
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null) partition.Background = Brushes.Green;
                            }
                            );
                        break;
                    case "657":     //exit delay start
                    case "656":     //entry delay start
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null) partition.Background = Brushes.Yellow;
                            }
                            );
                        break;
                    case "702":     //partition armed combo by user
                    case "701":     //partition armed combo special
                    case "700":     //partition armed combo auto
                    case "652":     //partition armed
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null) partition.Background = Brushes.Orange;
                            }
                            );
                        break;
                    case "654":     //partition armed
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null) partition.Background = Brushes.Red;
                            }
                            );
                        break;
                    // A chime toggle is only logged and does not change the display.
                    case "904":     //toggle chime status
                        break;
                    case "903":     //led status update
                        // The cast happens outside the lambda, and the lambda captures the typed
                        // command.
                        LEDStatusCommand ledCommand = (LEDStatusCommand)value;
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                // LED numbers are 1-based and index the array filled in the
                                // constructor.
                                Label lblLED = this.m_form.leds[ledCommand.Led.Number - 1];
                                lblLED.Foreground = Brushes.Black;
                                // An LED that is off shows white. Otherwise BrushConverter turns
                                // the Led.Color string into a brush. Resetting Foreground to black
                                // undoes any swap left by Timer_Tick.
                                lblLED.Background = ledCommand.LedStatus == LEDStatusCommand.LEDStatus.OFF ? Brushes.White : (Brush)new BrushConverter().ConvertFromString(ledCommand.Led.Color);
                                // TrimEnd drops any earlier flashing marker, and a single space is
                                // appended again only for FLASHING. For example, "X" becomes "X "
                                // while flashing and goes back to "X" when steady, and Timer_Tick
                                // keys on that trailing space.
                                lblLED.Content = lblLED.Content.ToString().TrimEnd() + (ledCommand.LedStatus == LEDStatusCommand.LEDStatus.FLASHING ? " " : "");
                            }
                            );
                        break;
                    case "605":
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null)
                                {
                                    // A 3 px border with 3 px padding takes the same 6 px as the
                                    // normal 1 px border with 5 px padding, so the text does not
                                    // shift when the state toggles.
                                    zone.BorderThickness = new Thickness(3);
                                    zone.BorderBrush = Brushes.Red;
                                    zone.Padding = new Thickness(3);
                                }
                            }
                            );
                        break;
                    case "606":     //system zone restore
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null)
                                {
                                    // Restores the normal 1 px black border and 5 px padding set
                                    // when the zone label was built.
                                    zone.BorderThickness = new Thickness(1);
                                    zone.BorderBrush = Brushes.Black;
                                    zone.Padding = new Thickness(5);
                                }
                            }
                            );
                        break;
                    case "603":
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null)
                                {
                                    // Same thick-border layout as 605, but in yellow.
                                    zone.BorderThickness = new Thickness(3);
                                    zone.BorderBrush = Brushes.Yellow;
                                    zone.Padding = new Thickness(3);
                                }
                            }
                            );
                        break;
                    case "604":     //zone tamper restore
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label zone = this.m_form.zones[((BaseZoneCommand)value).Zone - 1];
                                if (zone != null)
                                {
                                    zone.BorderThickness = new Thickness(1);
                                    zone.BorderBrush = Brushes.Black;
                                    zone.Padding = new Thickness(5);
                                }
                            }
                            );
                        break;
                    case "840":
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null)
                                {
                                    // Partitions use the same thick-border scheme as zones, and
                                    // 841 restores the normal look.
                                    partition.BorderThickness = new Thickness(3);
                                    partition.BorderBrush = Brushes.Red;
                                    partition.Padding = new Thickness(3);
                                }
                            }
                            );
                        break;
                    case "841":
                        this.m_form.Dispatcher.Invoke(
                            () =>
                            {
                                Label partition = this.m_form.partitions[((BasePartitionCommand)value).Partition - 1];
                                if (partition != null)
                                {
                                    partition.BorderThickness = new Thickness(1);
                                    partition.BorderBrush = Brushes.Black;
                                    partition.Padding = new Thickness(5);
                                }
                            }
                            );
                        break;
                    case "842":     //fire alarm
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                // These codes recolour the border of fixed window labels, so they
                                // need no null checks. lblTamper is not part of the leds array, so
                                // it never blinks.
                                this.m_form.lblFire.BorderBrush = Brushes.Red;
                            }
                            );
                        break;
                    case "843":     //fire restore
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblFire.BorderBrush = Brushes.Black;
                            }
                            );
                        break;
                    case "806":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                // Both 800 and 806 mark lblTrouble in red, and 801 and 807 clear
                                // it.
                                this.m_form.lblTrouble.BorderBrush = Brushes.Red;
                            }
                            );
                        break;
                    case "807":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblTrouble.BorderBrush = Brushes.Black;
                            }
                            );
                        break;
                    case "802":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblAC.BorderBrush = Brushes.Red;
                            }
                            );
                        break;
                    case "803":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblAC.BorderBrush = Brushes.Black;
                            }
                            );
                        break;
                    case "800":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblTrouble.BorderBrush = Brushes.Red;
                            }
                            );
                        break;
                    case "801":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblTrouble.BorderBrush = Brushes.Black;
                            }
                            );
                        break;
                    case "829":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblTamper.BorderBrush = Brushes.Red;
                            }
                            );
                        break;
                    case "830":
                        this.m_form.Dispatcher.Invoke(
                            () => {
                                this.m_form.lblTamper.BorderBrush = Brushes.Black;
                            }
                            );
                        break;
                    case "900":
                        this.m_form.Dispatcher.Invoke(
                                () =>
                                {
                                    try
                                    {
                                        // The code request is handled inside Invoke because it
                                        // reads the text boxes, which belong to the UI thread.
                                        // TryParse leaves partition at 0 for non-numeric text, and
                                        // the command is still sent.
                                        int.TryParse(this.m_form.txtPartition.Text, out int partition);
                                        // Answers the panel's code request with the code from
                                        // txtCode. A failure is logged.
                                        this.m_form.writeObservable.OnNext(new CodeSendCommand(partition, m_form.txtCode.Text));
                                    }
                                    catch(Exception ex)
                                    {
                                        this.m_form.AddToLog("Error", "Problem sending code. " + ex.Message);
                                    }
                                }
                            );
                        break;
                    // All other codes are only logged by the AddToLog call above.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Subscribed to the same subject the buttons push into, so every command the window sends
        /// reaches this observer and is logged as "Write".
        /// </summary>
        internal class WriteCommands : IObserver<WriteCommand>
        {
            private MainWindow mainWindow;
            public WriteCommands(MainWindow mainWindow)
            {
                this.mainWindow = mainWindow;
            }

            void IObserver<WriteCommand>.OnCompleted()
            {
            }

            void IObserver<WriteCommand>.OnError(Exception error)
            {
                this.mainWindow.AddToLog("Error", error.ToString());
            }

            void IObserver<WriteCommand>.OnNext(WriteCommand value)
            {
                this.mainWindow.AddToLog("Write", value.ToString());
            }
        }

        /// <summary>
        /// All three handlers are empty, so an instance would take LCD updates without reacting.
        /// LCD text is set by the 901 case in ReadCommands.
        /// </summary>
        class LCDUpdateCommands : IObserver<LCDUpdateCommand>
        {
            protected MainWindow m_form = null;

            public LCDUpdateCommands(MainWindow form)
            {
                this.m_form = form;
            }

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }

            public void OnNext(LCDUpdateCommand value)
            {
            }
        }
        #endregion

        #region Replay Methods
        /// <summary>
        /// Replaces both subjects with fresh ones that are not taken from it_100. Commands the
        /// buttons push after this point reach only these subjects and their observers. The new
        /// subscriptions are not kept, so Closing disposes only the original ones.
        /// </summary>
        private void Replay()
        {
            this.replayFile = new StreamReader("c:\\data\\replay.txt");

            // New observers and a new Labels object are attached to the fresh subjects, so
            // replayed 570 messages build labels the same way as live ones.
            this.readObservable = new PublishSubject<ReadCommand>();
            this.readObservable.Subscribe(new ReadCommands(this));

            this.writeObservable = new PublishSubject<WriteCommand>();
            this.writeObservable.Subscribe(new WriteCommands(this));

            this.rfc = new ReadCommandFactory();
            this.labels = new Labels(this.readObservable, this.writeObservable);
        }

        private StreamReader replayFile = null;
        private ReadCommandFactory rfc = null;
        private ReadCommand rc = null;
        private WriteCommand wc = null;
        /// <summary>
        /// Each click replays one line. The first 22 characters are skipped, the next character
        /// gives the direction, one more character is skipped, and the rest is the command text. In
        /// a line whose 23rd character is 'R', the text from the 25th character on is parsed as a
        /// read command.
        /// </summary>
        private void Button_Replay_Click(object sender, RoutedEventArgs e)
        {
            // At end of file the click does nothing.
            if (this.replayFile.EndOfStream)
                return;

            String line = this.replayFile.ReadLine();
            line = line.Substring(22);
            string direction = line.Substring(0, 1);
            line = line.Substring(2);

            if (direction == "R")
            {
                // The factory turns the text into a typed read command, so ReadCommands can cast
                // it the same way as a live message.
                this.rc = this.rfc.ParseCommand(line);
                this.readObservable.OnNext(this.rc);
            }
            else
            {
                // Any direction other than "R" is treated as a write. The command goes only to the
                // replay write subject and its observers.
                this.wc = new WriteCommand(line);
                this.writeObservable.OnNext(this.wc);
            }
        }
        #endregion
    }
}

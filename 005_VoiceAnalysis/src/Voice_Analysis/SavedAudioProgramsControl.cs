/*
 * Shows a floating, draggable panel that lists saved audio recordings in four columns. Checkboxes
 * in the header filter the rows by capture type or program type, and footer buttons play, stop, or
 * reveal the selected file in Explorer. Rows arrive in two ways: AddTrackedFileToListView appends
 * one row directly, while any checkbox change rebuilds the whole list from FileTracker.Instance.
 * Both paths put the combined folder and file name in the first column, and playback and Explorer
 * both read that text as the file path. Playback lives in two NAudio fields, which StopPlaying
 * releases before each new play and when the close button hides the control.
 */
using DevExpress.XtraEditors;
using Frameworks;
using Models;
using NAudio.Wave;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Voice_Analysis
{
    public class SavedAudioProgramsControl : XtraUserControl
    {
        private Label filterLabel;
        internal ListView listView;
        private Panel headerPanel;
        private Panel footerPanel;
        /// <summary>
        /// Drag state for the header panel: set on mouse down, read on mouse move, cleared on mouse
        /// up.
        /// </summary>
        private bool isDragging = false;
        private Point lastMousePosition;
        /// <summary>
        /// Only AddTrackedFileToListView fills this list; RefreshListView reads FileTracker
        /// instead.
        /// </summary>
        private System.Collections.Generic.List<TrackedFile> trackedFiles;
        /// <summary>
        /// The output device and its reader are created together by PlaySelectedItem and are null
        /// again after StopPlaying.
        /// </summary>
        private IWavePlayer _waveOut;
        private AudioFileReader _audioFileReader;
        private CheckBox showVowelsCheckBox;
        private CheckBox showAffirmationsCheckBox;
        private CheckBox showAudioProgramsCheckBox;
        private CheckBox showImprintingProgramsCheckBox;

        public SavedAudioProgramsControl()
        {
            InitializeComponents();
            this.trackedFiles = new System.Collections.Generic.List<TrackedFile>();
        }

        private void InitializeComponents()
        {
            // The size must be set first, because the list width below is derived from this.Width
            // (700 - 20 = 680).
            this.Size = new System.Drawing.Size(700, 320);
            // Header Panel
            headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 30,
                BackColor = System.Drawing.Color.LightBlue
            };

            // Close Button
            DevExpress.XtraEditors.SimpleButton closeButton =
                new DevExpress.XtraEditors.SimpleButton
                {
                    Text = "X",
                    Dock = DockStyle.Right,
                    Width = 30,
                    Height = 30
                };
            closeButton.Appearance.BackColor = Color.Transparent;
            closeButton.Appearance.ForeColor = System.Drawing.Color.Red;
            closeButton.Font = new Font("Segoe UI", 10, FontStyle.Bold);
            closeButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            // The close button hides the control instead of disposing it, so the rows stay and it
            // can be shown again. Playback is stopped first so audio doesn't keep running while
            // the control is hidden.
            closeButton.Click += (sender, e) =>
            {
                StopPlaying();
                this.Visible = false;
            };

            headerPanel.Controls.Add(closeButton);
            // Dragging is wired only to the header panel itself. Presses on the filter label or
            // the checkboxes go to those child controls and don't move the control.
            headerPanel.MouseDown += HeaderPanel_MouseDown;
            headerPanel.MouseMove += HeaderPanel_MouseMove;
            headerPanel.MouseUp += HeaderPanel_MouseUp;

            // Footer Panel
            footerPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 30,
                BackColor = System.Drawing.Color.LightBlue
            };

            // Create a panel to hold the buttons and align them to the left
            Panel buttonPanel = new Panel
            {
                Dock = DockStyle.Left,
                Padding = new System.Windows.Forms.Padding(2),
                Width = 300
            };

            DevExpress.XtraEditors.SimpleButton playButton =
                new DevExpress.XtraEditors.SimpleButton
                {
                    Text = "Play",
                    Image = Voice_Analysis.Properties.Resources.player_play,
                    Dock = DockStyle.Left
                };

            playButton.Click += (sender, e) =>
            {
                PlaySelectedItem();
            };

            DevExpress.XtraEditors.SimpleButton stopButton =
                new DevExpress.XtraEditors.SimpleButton
                {
                    Text = "Stop",
                    Image = Voice_Analysis.Properties.Resources.player_stop,
                    Dock = DockStyle.Left
                };

            stopButton.Click += (sender, e) =>
            {
                StopPlaying();
            };

            DevExpress.XtraEditors.SimpleButton openButton =
                new DevExpress.XtraEditors.SimpleButton
                {
                    Text = "Open",
                    Dock = DockStyle.Left,
                    Width = 75
                };

            openButton.Click += (sender, e) =>
            {
                // Column 0 holds the full path built by Path.Combine, so its text can be handed
                // straight to Explorer.
                if (this.listView.SelectedItems.Count > 0)
                {
                    string selectedItem =
                        this.listView.SelectedItems[0].SubItems[0].Text;
                    OpenFileLocationAndSelect(selectedItem);
                }
                else
                {
                    MessageBox.Show("Please select an item from the list.",
                        "No Selection", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            };
            // Left-docked controls are laid out starting from the last one added, so Play ends up
            // leftmost, followed by Stop and then Open.
            buttonPanel.Controls.Add(openButton);
            buttonPanel.Controls.Add(stopButton);
            buttonPanel.Controls.Add(playButton);
            stopButton.Location = new Point(stopButton.Left + 5, stopButton.Top);
            openButton.Location = new Point(openButton.Left + 5, stopButton.Top);
            footerPanel.Controls.Add(buttonPanel);

            filterLabel = new Label
            {
                Text = "Filter",
                Location = new System.Drawing.Point(10, 5),
                Width = 50,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };

            // All four filters start checked. Checked is set before the CheckedChanged handlers
            // are attached below, so no refresh fires during construction and the list starts
            // empty.
            showVowelsCheckBox = new CheckBox
            {
                Text = "Show Vowels",
                Location = new System.Drawing.Point(filterLabel.Right + 10,
                    filterLabel.Top),
                Width = 120,
                Checked = true
            };

            showAffirmationsCheckBox = new CheckBox
            {
                Text = "Show Affirmations",
                Location = new System.Drawing.Point(showVowelsCheckBox.Right + 10,
                    filterLabel.Top),
                Width = 150,
                Checked = true
            };

            showAudioProgramsCheckBox = new CheckBox
            {
                Text = "Show Audio Programs",
                Location = new System.Drawing.Point(showAffirmationsCheckBox.Right + 10,
                    filterLabel.Top),
                Width = 160,
                Checked = true
            };

            showImprintingProgramsCheckBox = new CheckBox
            {
                Text = "Show Imprinting Programs",
                Location = new System.Drawing.Point(showAudioProgramsCheckBox.Right + 10,
                    filterLabel.Top),
                Width = 180,
                Checked = true
            };

            // Any toggle throws away the current rows and rebuilds them from FileTracker with the
            // new filter combination.
            showVowelsCheckBox.CheckedChanged += (sender, e) => RefreshListView();
            showAffirmationsCheckBox.CheckedChanged +=
                (sender, e) => RefreshListView();
            showAudioProgramsCheckBox.CheckedChanged +=
                (sender, e) => RefreshListView();
            showImprintingProgramsCheckBox.CheckedChanged +=
                (sender, e) => RefreshListView();

            // The list is not docked. It sits at a fixed point below the checkbox row, and its
            // width comes from the control width at construction time.
            listView = new ListView
            {
                Location = new System.Drawing.Point(10,
                    showVowelsCheckBox.Bottom + 20),
                Width = this.Width - 20,
                Height = 220,
                View = View.Details,
                FullRowSelect = true,
                GridLines = true,
                Scrollable = true,
                OwnerDraw = true
            };
            listView.Columns.Add("Saved Audio", 500);
            listView.Columns.Add("Capture Type", 80);
            listView.Columns.Add("Audio Type", 80);
            listView.Columns.Add("Program Type", 125);
            // DrawColumnHeader is raised only because OwnerDraw is true; the headers are painted
            // in bold 9pt Segoe UI.
            listView.DrawColumnHeader += (sender, e) =>
            {
                e.DrawBackground();
                using (Font boldFont = new Font("Segoe UI", 9, FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics, e.Header.Text, boldFont,
                    e.Bounds, SystemColors.ControlText);
                }
            };
            // Rows and cells fall back to default drawing, so only the headers are custom-painted.
            listView.DrawItem += (sender, e) =>
            {
                e.DrawDefault = true;
            };
            listView.DrawSubItem += (sender, e) =>
            {
                e.DrawDefault = true;
            };

            headerPanel.Controls.Add(filterLabel);
            headerPanel.Controls.Add(showVowelsCheckBox);
            headerPanel.Controls.Add(showAffirmationsCheckBox);
            headerPanel.Controls.Add(showAudioProgramsCheckBox);
            headerPanel.Controls.Add(showImprintingProgramsCheckBox);

            this.Controls.Add(headerPanel);
            this.Controls.Add(footerPanel);
            this.Controls.Add(listView);
        }

        public void OpenFileLocationAndSelect(string filePath)
        {
            if (File.Exists(filePath))
            {
                // The /select switch opens the containing folder with the file highlighted. The
                // path is quoted so spaces or commas in it stay part of one argument.
                Process.Start("explorer.exe", $"/select,\"{filePath}\"");
            }
            else
            {
                MessageBox.Show("File not found.", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void PlaySelectedItem()
        {
            StopPlaying(); // Ensure any existing playback is stopped before starting a new one

            if (this.listView.SelectedItems.Count > 0)
            {
                string selectedItem =
                    this.listView.SelectedItems[0].SubItems[0].Text;

                // The existence check works on the text shown in column 0, so a file moved since
                // it was listed is reported here rather than failing inside NAudio.
                if (File.Exists(selectedItem))
                {
                    try
                    {
                        // If the reader or Init throws, the fields keep whatever was already
                        // assigned, and the next StopPlaying disposes it.
                        _audioFileReader = new AudioFileReader(selectedItem);
                        _waveOut = new WaveOutEvent();
                        _waveOut.Init(_audioFileReader);
                        // WaveOutEvent plays on its own thread, so Play returns at once. The
                        // fields have to stay referenced until StopPlaying releases them.
                        _waveOut.Play();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Could not play the selected file: {ex.Message}",
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("The selected file does not exist.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Please select an item to play.", "No Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The output device is stopped and disposed before the reader it pulls samples from.
        /// Nulling both fields makes repeated calls harmless, for example pressing Stop when
        /// nothing is playing.
        /// </summary>
        private void StopPlaying()
        {
            if (_waveOut != null)
            {
                _waveOut.Stop();
                _waveOut.Dispose();
                _waveOut = null;
            }

            if (_audioFileReader != null)
            {
                _audioFileReader.Dispose();
                _audioFileReader = null;
            }
        }

        /// <summary>
        /// The row is added without checking the filter checkboxes or empty path parts. The next
        /// checkbox toggle rebuilds the list from FileTracker and applies the filters again.
        /// </summary>
        public void AddTrackedFileToListView(TrackedFile trackedFile)
        {
            trackedFiles.Add(trackedFile);

            ListViewItem item = new ListViewItem(new string[]
            {
                Path.Combine(trackedFile.FilePath, trackedFile.FileName),
                trackedFile.CaptureType,
                trackedFile.AudioType,
                trackedFile.ProgramType
            });

            listView.Items.Add(item);
        }

        private void RefreshListView()
        {
            listView.Items.Clear();

            // This local shadows the field and comes from FileTracker.Instance. Rows added only
            // through AddTrackedFileToListView disappear after a refresh unless FileTracker
            // returns them too.
            var trackedFiles = FileTracker.Instance.GetTrackedFiles();
            foreach (var trackedFile in trackedFiles)
            {
                // Entries with a null or empty folder or file name are skipped, because they could
                // not form a playable path.
                if (!string.IsNullOrEmpty(trackedFile.FilePath) &&
                    !string.IsNullOrEmpty(trackedFile.FileName))
                {
                    // The checks combine as OR, and the first match ends the chain. For example, a
                    // file with CaptureType "Vowel" and ProgramType "Imprinting Program" shows if
                    // either Show Vowels or Show Imprinting Programs is checked. A file matching
                    // none of the four strings never shows, and unchecking every box empties the
                    // list.
                    bool shouldDisplay = false;

                    if (showVowelsCheckBox.Checked && trackedFile.CaptureType == "Vowel")
                    {
                        shouldDisplay = true;
                    }
                    else if (showAffirmationsCheckBox.Checked && trackedFile.CaptureType == "Affirmation")
                    {
                        shouldDisplay = true;
                    }
                    else if (showAudioProgramsCheckBox.Checked && trackedFile.ProgramType == "Audio Program")
                    {
                        shouldDisplay = true;
                    }
                    else if (showImprintingProgramsCheckBox.Checked && trackedFile.ProgramType == "Imprinting Program")
                    {
                        shouldDisplay = true;
                    }

                    if (shouldDisplay)
                    {
                        ListViewItem item = new ListViewItem(new string[]
                        {
                            Path.Combine(trackedFile.FilePath, trackedFile.FileName),
                            trackedFile.CaptureType,
                            trackedFile.AudioType,
                            trackedFile.ProgramType
                        });

                        listView.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each call adds 100 px to the current width, so 700 becomes 800 with the list at 780, and
        /// a second call gives 900. The control is then placed at a fixed (50, 25) in its
        /// container.
        /// </summary>
        public void PositionControlCentered(XtraUserControl parentControl)
        {
            int additionalWidth = 100;
            int widerWidth = this.Width + additionalWidth;
            this.Size = new System.Drawing.Size(widerWidth,
                this.Height);

            // Adjust ListView to fit within the control
            listView.Size = new System.Drawing.Size(widerWidth - 20,
                listView.Height);

            int topPadding = 25; // 25px space from the top
            int left = 50; // Fixed 50px space from the left
            this.Location = new Point(left, topPadding);
        }

        private void HeaderPanel_MouseDown(object sender, MouseEventArgs e)
        {
            isDragging = true;
            // Screen coordinates are stored instead of header coordinates, because the header
            // moves under the cursor while dragging and its own coordinates would drift.
            lastMousePosition = PointToScreen(e.Location);
        }

        private void HeaderPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                Point newPosition = PointToScreen(e.Location);
                // The control moves by the cursor's screen delta. If the cursor goes from (400,
                // 300) to (405, 298), Location shifts by (+5, -2), and the new point becomes the
                // reference for the next move.
                this.Location =
                    new Point(this.Location.X + newPosition.X - lastMousePosition.X,
                        this.Location.Y + newPosition.Y - lastMousePosition.Y);
                lastMousePosition = newPosition;
            }
        }

        private void HeaderPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing anywhere over the header ends the drag; later moves are ignored until the
            // next press.
            isDragging = false;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// Edits the client's details (VAApplication.Client), which the printed results show.
    /// </summary>
    public class ClientEditor : XtraForm
    {
        private readonly TextEdit firstname = new TextEdit();
        private readonly TextEdit lastname = new TextEdit();
        private readonly TextEdit[] address = { new TextEdit(), new TextEdit(), new TextEdit() };
        private readonly TextEdit tel = new TextEdit();
        private readonly TextEdit cell = new TextEdit();

        public ClientEditor()
        {
            Text = "Client Editor";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, PrintoutDetailStrings.NameCaption, firstname);
            AddRow(table, "", lastname);
            AddRow(table, PrintoutDetailStrings.AddressCaption, address[0]);
            AddRow(table, "", address[1]);
            AddRow(table, "", address[2]);
            AddRow(table, PrintoutDetailStrings.PhoneCaption, tel);
            AddRow(table, PrintoutDetailStrings.CellPhoneCaption, cell);
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Save();
            ok.Click += (s, e) => Close();
            cancel.Click += (s, e) => Close();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new Size(380, 290);
            AcceptButton = ok;
            CancelButton = cancel;

            ClientDetailsData client = VAApplication.Client;
            if (client != null)
            {
                firstname.Text = client.Firstname;
                lastname.Text = client.Lastname;
                for (int i = 0; i < address.Length && i < client.Address.Length; i++)
                    address[i].Text = client.Address[i];
                tel.Text = client.Tel;
                cell.Text = client.Cell;
            }
        }

        private static void AddRow(TableLayoutPanel table, string caption, TextEdit edit)
        {
            edit.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = caption, TextAlign = ContentAlignment.MiddleRight, Dock = DockStyle.Fill });
            table.Controls.Add(edit);
        }

        private void Save()
        {
            VAApplication.Client = new ClientDetailsData
            {
                Firstname = firstname.Text,
                Lastname = lastname.Text,
                Address = new[] { address[0].Text, address[1].Text, address[2].Text },
                Tel = tel.Text,
                Cell = cell.Text
            };
        }
    }
}

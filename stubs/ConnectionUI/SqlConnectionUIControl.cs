// Stand-in for Microsoft.Data.ConnectionUI (Microsoft's data connection dialog library, not
// served here): the SQL Server connection fields, written into a SqlConnectionStringBuilder.
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    /// <summary>
    /// Imitates the SQL Server connection control with four text boxes; each change rewrites the
    /// shared builder that ToFullString reads.
    /// </summary>
    public class SqlConnectionProperties
    {
        internal readonly SqlConnectionStringBuilder Builder = new SqlConnectionStringBuilder();

        /// <summary>
        /// The complete connection string, password included.
        /// </summary>
        public string ToFullString()
        {
            return Builder.ConnectionString;
        }
    }

    /// <summary>
    /// Server name, user name, password and database name; the fields write into the properties
    /// as the user types. No user name means integrated security.
    /// </summary>
    public class SqlConnectionUIControl : UserControl
    {
        private SqlConnectionProperties properties = null;
        private readonly TextBox textServer;
        private readonly TextBox textUser;
        private readonly TextBox textPassword;
        private readonly TextBox textDatabase;

        public SqlConnectionUIControl()
        {
            textServer = AddField("textServer", "&Server name:", 0);
            textUser = AddField("textUser", "&User name (empty: Windows authentication):", 1);
            textPassword = AddField("textPassword", "&Password:", 2);
            textPassword.UseSystemPasswordChar = true;
            textDatabase = AddField("textDatabase", "&Database name:", 3);
        }

        private TextBox AddField(string name, string text, int row)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(3, 10 + row * 50);
            label.Text = text;
            TextBox field = new TextBox();
            field.Name = name;
            field.Location = new Point(3, 28 + row * 50);
            field.Size = new Size(340, 20);
            field.TextChanged += delegate { WriteProperties(); };
            Controls.Add(label);
            Controls.Add(field);
            return field;
        }

        public void Initialize(SqlConnectionProperties properties)
        {
            this.properties = properties;
            WriteProperties();
        }

        private void WriteProperties()
        {
            if (properties == null) return;
            SqlConnectionStringBuilder builder = properties.Builder;
            builder.DataSource = textServer.Text;
            builder.InitialCatalog = textDatabase.Text;
            builder.Remove("User ID");
            builder.Remove("Password");
            builder.Remove("Integrated Security");
            // An empty user name selects integrated security here, whereas the library's control
            // has a separate choice between Windows and SQL Server authentication.
            if (textUser.Text == "")
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = textUser.Text;
                builder.Password = textPassword.Text;
            }
        }
    }
}

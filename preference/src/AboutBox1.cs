using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace preference {
//boîte "A propos" : produit, version, copyright et description pris dans les attributs de l'assembly
public class AboutBox1 : System.Windows.Forms.Form {

    public AboutBox1() {
     Assembly assembly = Assembly.GetExecutingAssembly();
     string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
     string copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;
     string description = ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute))).Description;

     Label info = new Label();
     info.Location = new Point(12, 12);
     info.Size = new Size(316, 150);
     info.Text = product + "\n\nVersion " + assembly.GetName().Version + "\n\n" + copyright + "\n\n" + description;

     Button ok = new Button();
     ok.Text = "OK";
     // Setting DialogResult on the button closes a modally shown dialog with OK, and AcceptButton
     // below lets Enter press it.
     ok.DialogResult = DialogResult.OK;
     ok.Location = new Point(253, 170);

     this.Text = product;
     this.ClientSize = new Size(340, 205);
     this.FormBorderStyle = FormBorderStyle.FixedDialog;
     this.MaximizeBox = false;
     this.MinimizeBox = false;
     // CenterParent places the dialog over its owner when it is shown with ShowDialog.
     this.StartPosition = FormStartPosition.CenterParent;
     this.AcceptButton = ok;
     this.Controls.Add(info);
     this.Controls.Add(ok);
    }
}
}

/*
 * Two commands act on the FTP settings of the owning structure: one uploads the local output
 * directory, the other opens the remote directory in the shell. Both read the password through
 * ValueEffective, which decodes the stored form, and read the other settings raw.
 */
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Xml;

public class ExecuteFtpUpload : ExecuteStructureBase
{
    public ExecuteFtpUpload(XmlElement xmlElement)
        : base(xmlElement)
    {
    }

    public override void Execute()
    {
        string ftp = ElementStructure.FtpServer.ValueNative;
        string username = ElementStructure.FtpUsername.ValueNative;
        string password = ElementStructure.FtpPassword.ValueEffective;
        string directory = ElementStructure.FtpDirectory.ValueNative;
        string localDirectory = ElementStructure.OutputDirectory.ValueEffective;

        HtmlNavigator.FtpClient.UploadDirectory(localDirectory, ftp, username, password, directory);
    }
}

public class ExecuteFtpDirectoryOpen : ExecuteStructureBase
{
    public ExecuteFtpDirectoryOpen(XmlElement xmlElement)
        : base(xmlElement)
    {
    }

    public override void Execute()
    {
        string server = ElementStructure.FtpServer.ValueNative;
        string username = ElementStructure.FtpUsername.ValueNative;
        string password = ElementStructure.FtpPassword.ValueEffective;
        string directory = ElementStructure.FtpDirectory.ValueNative;

        // Username and password are escaped so that characters such as ":" or "@" cannot split the
        // URL, while server and directory are inserted unchanged. Anything that does not parse as
        // an absolute ftp URL with a host is dropped silently.
        string request = "ftp://" + System.Uri.EscapeDataString(username) + ":" + System.Uri.EscapeDataString(password) + "@" + server + "/" + directory;
        System.Uri uri;
        if (!System.Uri.TryCreate(request, System.UriKind.Absolute, out uri) || uri.Scheme != System.Uri.UriSchemeFtp || uri.Host == "") return;
        Utils.ShellExec(uri.AbsoluteUri);
    }
}

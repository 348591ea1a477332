using System;
using ICSharpCode.SharpZipLib.Core;
using Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip.ThirdParty.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip.ThirdParty.Core
{
    /// <summary>
    /// Delegate invoked before starting to process a file.
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void ProcessFileDelegate(object sender, ScanEventArgs e);

    /// <summary>
    /// Delegate invoked when a file could not be processed.
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void FileFailureDelegate(object sender, ScanFailureEventArgs e);

    /// <summary>
    /// Delegate invoked when a directory failure is detected.
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void DirectoryFailureDelegate(object sender, ScanFailureEventArgs e);

    /// <summary>
    /// Delegate invoked when a directory is processed.
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void ProcessDirectoryDelegate(object Sender, DirectoryEventArgs e);
}

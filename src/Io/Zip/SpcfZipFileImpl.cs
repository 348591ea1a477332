/*
 * Opens an existing zip archive through SharpZipLib's ZipFile and presents it as an SpcfZipFile.
 * Both constructors check that the file exists before opening it, and SharpZipLib failures become
 * Spcf exceptions. Entries can be looked up by name or iterated, each wrapped in SpcfZipEntryImpl.
 * GetInputStream returns a read-only SpcfZipEntryReader over an entry's data, and ToSpecific hands
 * out the underlying ZipFile.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Io.Zip;
using Intuit.Spc.Foundations.PortabilitySpecific;
using Intuit.Spc.Foundations.PortabilitySpecific.Collections;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using ICSharpCode.SharpZipLib.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    public class SpcfZipFileImpl : SpcfZipFile
    {
        private ZipFile mPlatformSpecific;

        /// <summary>
        /// Delegates with mode 1, one of the two mode values the mode constructor accepts.
        /// </summary>
        public SpcfZipFileImpl(SpcfFile file) : this(file, 1) { }

	    /// <summary>
	    /// Read by Close, which deletes the archive file when bit 4 of this value is set.
	    /// </summary>
	    private int mMode = 1;
        
	    public SpcfZipFileImpl(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
		    // A blank or whitespace-only name, or one that names no existing file, is reported as
		    // file-not-found before SharpZipLib is called.
		    if (name.Trim().Length == 0
				    || !SpcfFile.Exists(name))
		    {
			    throw new SpcfFileNotFoundException();
		    }
            try
            {
                mPlatformSpecific = new ZipFile(name);
            }
            catch (ZipException e)
            {
                throw new SpcfZipException(e);
            }
            catch(IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfZipFileImpl(SpcfFile file, int mode)
        {
            SpcfParamValidator.CheckIsNotNull(file, "file");
		    if (!file.Exists())
		    {
			    throw new SpcfFileNotFoundException();
		    }

            //OPEN_DELETE is not supported in DS.Net
            if (mode == 1 || mode == 5)
            {
                try
                {
                    mPlatformSpecific = new ZipFile(file.Path);
                }
                catch (ZipException e)
                {
                    throw new SpcfZipException(e);
                }
                catch (IOException e)
                {
                    throw new SpcfIOException(e);
                }
            }
            else
            {
                // Any mode other than 1 or 5 is rejected. The existence check runs first, so a
                // missing file reports file-not-found even when the mode is also bad.
                throw new SpcfIllegalArgumentException("mode value is not correct!");
            }
        }

        public override SpcfZipEntry GetEntry(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
            SpcfZipEntry ret = null;
            ZipEntry entry = null;
            try
            {
                entry = mPlatformSpecific.GetEntry(name);
            }
            catch (InvalidOperationException e)
            {
                throw new SpcfIllegalStateException(e);
            }

            // A name that is not in the archive yields null instead of an exception.
            if (entry != null)
            {
                ret = new SpcfZipEntryImpl(entry);
            }
            return ret;
        }

        public override SpcfStream GetInputStream(SpcfZipEntry entry)
        {
            SpcfParamValidator.CheckIsNotNull(entry, "entry");

            Stream stream = null;
            try
            {
                // The cast requires an SpcfZipEntryImpl. Its ToSpecific gives the SharpZipLib
                // entry whose data stream is wrapped.
                stream = mPlatformSpecific.GetInputStream(((SpcfZipEntryImpl)entry).ToSpecific());
                return new SpcfZipEntryReader(stream);
                
            }
            catch (ZipException e)
            {
                throw new SpcfZipException(e);
            }
            catch(IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (InvalidOperationException e)
            {
                throw new SpcfIllegalStateException(e);
            }
        }

        public override string Name
        {
            get 
            {
                return mPlatformSpecific.Name;
            }
        }

        public override void Close()
        {
            try
            {
                mPlatformSpecific.Close();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            finally
            {
                // Runs in finally, so the delete is attempted even when closing threw. Name
                // supplies the archive path.
                if ((mMode & 4) == 4)
                {
                    SpcfFile.Delete(Name);
                }
            }
        }

        public override ISpcfIterator<SpcfZipEntry> Iterator
        {
            get
            {
                // Each access builds a new chain: the ZipFile enumerator, then
                // SpcfZipEntryEnumerator wrapping the entries, then SpcfIteratorImpl. Separate
                // accesses therefore iterate independently.
                System.Collections.IEnumerator coll = mPlatformSpecific.GetEnumerator();
                SpcfZipEntryEnumerator<SpcfZipEntry> zipEntries = new SpcfZipEntryEnumerator<SpcfZipEntry>(coll);
                return new SpcfIteratorImpl<SpcfZipEntry>( zipEntries);
            }
        }

        public override int ZipEntriesCount
        {
            get
            {
                try
                {
                    // An InvalidOperationException while reading the entry count is reported as
                    // SpcfIllegalArgumentException.
                    return mPlatformSpecific.Size;
                }
                catch (InvalidOperationException e)
                {
                    throw new SpcfIllegalArgumentException(e);
                }
            }
        }

        public ZipFile ToSpecific() 
        {
            return mPlatformSpecific;
        }
    }
}

/*
 * Adapts a non-generic enumerator over SharpZipLib ZipEntry objects to IEnumerator<T>, wrapping
 * the current entry in a new SpcfZipEntryImpl each time Current is read. The generic Current casts
 * that wrapper to T, so T must be a type SpcfZipEntryImpl converts to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
	internal class SpcfZipEntryEnumerator<T>: IEnumerator<T>
	{
        private IEnumerator mEnumerator;

        internal SpcfZipEntryEnumerator(IEnumerator en)
        {
            mEnumerator = en;
        }
            
        public virtual T Current
        {
            get { return (T)((IEnumerator)this).Current; }
        }

        object IEnumerator.Current
        {
            get { return new SpcfZipEntryImpl((ZipEntry)mEnumerator.Current); }
        }

        public virtual bool MoveNext()
        {
            return mEnumerator.MoveNext();
        }

        public virtual void Reset()
        {
            mEnumerator.Reset();
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}

/*
 * Adapts a .NET enumerator to the SpcfIterator look-ahead style. The wrapped enumerator is always
 * kept one step ahead, so mHasNextElement answers HasNext without moving it.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using CC = Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    public class SpcfIteratorImpl<T> : SpcfIterator<T>
    {
        protected System.Collections.Generic.IEnumerator<T> mThirdPartyIterator;
        private bool mHasNextElement = false;
        /// <summary>
        /// Set only when the enumerator had at least one element. It lets MoveNext report true once
        /// more on the call that consumes the last element.
        /// </summary>
        private bool mFinalFlag = false;

        public SpcfIteratorImpl(System.Collections.Generic.IEnumerator<T> thirdPartyIterator)
        {
            SpcfParamValidator.CheckIsNotNull(thirdPartyIterator, "thirdPartyIterator");
            mThirdPartyIterator = thirdPartyIterator;
            // Advances once here so that HasNext is already right before the first Next call. An
            // empty source leaves both flags false.
            mHasNextElement = mThirdPartyIterator.MoveNext();
            if (mHasNextElement)
                mFinalFlag = true;
        }

        public System.Collections.Generic.IEnumerator<T> ToSpecific()
        {
            mThirdPartyIterator.Reset();
            return mThirdPartyIterator;
        }

        public override bool HasNext()
        {
            return mHasNextElement;
        }

        public override T Next()
        {
            if (HasNext())
                MoveNext();
            else
                throw new SpcfNoSuchElementException("Invalid element in iterator.");

            return mCurrentItem;
        }

        public override bool MoveNext()
        {
            try
            {
                mHasCurrentItem = false;
                if (HasNext())
                {
                    mCurrentItem = mThirdPartyIterator.Current;
                    mHasCurrentItem = true;
                }
                else
                {
                    mThirdPartyIterator.MoveNext();
                    return false;
                }

                // Trace for two items a and b. The first call takes a, the look-ahead finds b, and
                // it returns true. The second call takes b, finds nothing, and returns true
                // through mFinalFlag. A third call returns false.
                mHasNextElement = mThirdPartyIterator.MoveNext();
            }
            catch (InvalidOperationException ex)
            {
                throw new SpcfConcurrentModificationException(ex);
            }
            if (!mHasNextElement && mFinalFlag)
            {
                mFinalFlag = false;
                return true;
            }
            return mHasNextElement;
        }
    }
}

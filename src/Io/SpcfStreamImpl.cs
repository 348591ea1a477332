/*
 * Adapts a System.IO.Stream to SpcfStream by forwarding each call and translating platform
 * exceptions. Capability flags are checked first, so a read, write or seek the stream does not
 * allow fails with SpcfInvalidOperationException before the stream is touched.
 * NotSupportedException from the stream maps to that same type. IOException,
 * ObjectDisposedException and the argument exceptions raised by Read and Write become
 * SpcfIOException. Close closes the wrapped stream itself.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
	/// <summary>
	/// Wrapper Class, here we use the .Net standard stream class to implement our portability  SpcfStream.
	/// </summary>
	
	public class SpcfStreamImpl : SpcfStream
	{
		/// <summary>
		/// Set once in the constructor, which refuses null.
		/// </summary>
		private System.IO.Stream stream;
		
		/// <summary>
		/// Wraps a .Net standard Stream object onto our SpcfStream class.
		/// </summary>	
		public SpcfStreamImpl(System.IO.Stream stream)
		{
			SpcfParamValidator.CheckIsNotNull(stream, "stream");
			this.stream = stream;
		}
		
		public override bool CanRead() 
		{
			return stream.CanRead;
		}

		public override bool CanWrite() 
		{
			return stream.CanWrite;
		}

		public override bool CanSeek() 
		{
			return stream.CanSeek;
		}

		public override void Close() 
		{
			 stream.Close();
		}

		/// <summary>
		/// Only IOException is translated here; any other exception from Flush passes through
		/// unchanged.
		/// </summary>
		public override void Flush() 
		{
            try{
			    stream.Flush();
            }catch(System.IO.IOException ioe)
            {
                throw new SpcfIOException(ioe);
            }
		}

		/// <summary>
		/// Needs both reading and seeking, because it reads one byte through ReadByte and then
		/// seeks back one place. At position 5 it returns the byte at 5 and leaves Position at 5.
		/// At end of stream, ReadByte's SpcfIOException ends the call before any seek happens.
		/// </summary>
		public override byte PeekByte() 
		{
			if (!stream.CanSeek || !stream.CanRead)
			{
				throw new SpcfInvalidOperationException();
			}
			try
			{
				byte b = ReadByte();
				stream.Seek(-1, System.IO.SeekOrigin.Current);
				return b;
			}
			catch(System.IO.IOException ex)
			{
				throw new SpcfIOException(ex);
			}
            catch(NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
            catch(System.ObjectDisposedException ode)
            {
                throw new SpcfIOException(ode);
            }
		}

		/// <summary>
		/// Returns the stream's count of bytes read, which may be less than count and is 0 at end
		/// of stream.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count) 
		{
			if (!stream.CanRead)
			{
				throw new SpcfInvalidOperationException();				
			}			
			SpcfParamValidator.CheckArrayParams(buffer, offset, count);
			try
			{
				// The catches below list ArgumentNullException and ArgumentOutOfRangeException
				// ahead of ArgumentException because both derive from it, and C# rejects a catch
				// already covered by an earlier one. All three end up as SpcfIOException.
				return stream.Read(buffer, offset, count);
			}
            catch(System.ArgumentNullException argNullEx)
            {
                throw new SpcfIOException(argNullEx);
            }
            catch(System.ArgumentOutOfRangeException argOutOfRange)
            {
                throw new SpcfIOException(argOutOfRange);
            }
            catch(System.ArgumentException argEx)
            {
                throw new SpcfIOException(argEx);
            }
            catch(System.IO.IOException ioEx)
            {
                throw new SpcfIOException(ioEx);
            }
            catch(System.ObjectDisposedException odEx)
            {
                throw new SpcfIOException(odEx);
            }
            catch(System.NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
		}

		/// <summary>
		/// Unlike Read, reaching end of stream is an error here. The -1 that Stream.ReadByte
		/// returns there becomes SpcfIOException, so every successful call yields a value from 0 to
		/// 255.
		/// </summary>
		public override byte ReadByte() 
		{
			if (!stream.CanRead)
			{
				throw new SpcfInvalidOperationException();				
			}

			try{
				int b = stream.ReadByte();
				if(b == -1)
				{
					throw new SpcfIOException();
				}				
				else
				{
					return (byte) b;
				}
			}
            catch(System.IO.IOException ioEx)
            {
                throw new SpcfIOException(ioEx);
            }
            catch(NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
            catch(System.ObjectDisposedException ode)
            {
                throw new SpcfIOException(ode);
            }
            
		}

		/// <summary>
		/// CURRENT and any unrecognised origin both seek relative to the current position. The
		/// result is the new position: Seek(-4, END) on a 10-byte stream returns 6.
		/// </summary>
		public override long Seek(long position, SpcfSeekOriginEnum origin) 
		{
			if (!stream.CanSeek)
			{
				throw new SpcfInvalidOperationException();
			}
			System.IO.SeekOrigin platformSpecificSeekOrigin;
			switch (origin)
			{
				case SpcfSeekOriginEnum.BEGIN: 					
					platformSpecificSeekOrigin = System.IO.SeekOrigin.Begin;
					break;
				case SpcfSeekOriginEnum.END: 					
					platformSpecificSeekOrigin = System.IO.SeekOrigin.End;
					break;
				case SpcfSeekOriginEnum.CURRENT: 
				default: platformSpecificSeekOrigin = System.IO.SeekOrigin.Current;
					break;
			}
			try{				
				return stream.Seek(position, platformSpecificSeekOrigin);
			}catch(System.IO.IOException ioEx)
			{
				throw new SpcfIOException(ioEx);
			}
            catch(NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
            catch(System.ObjectDisposedException ode)
            {
                throw new SpcfIOException(ode);
            }
			
		}

		/// <summary>
		/// Writes one byte through WriteByte after the same CanWrite check as the array overload.
		/// </summary>
		public override void Write(byte b) 
		{
			if (!stream.CanWrite)
			{
				throw new SpcfInvalidOperationException();				
			}
			try
			{
				stream.WriteByte(b);
			}
			catch(System.IO.IOException ioEx)
			{
				throw new SpcfIOException(ioEx);
			}
            catch(NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
            catch(System.ObjectDisposedException ode)
            {
                throw new SpcfIOException(ode);
            }
		}

		/// <summary>
		/// SpcfParamValidator checks buffer, offset and count before the stream sees them. Any
		/// argument exception the stream still raises is reported as SpcfIOException.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count) 
		{
			if (!stream.CanWrite)
			{
				throw new SpcfInvalidOperationException();				
			}
			SpcfParamValidator.CheckArrayParams(buffer, offset, count);
			try
			{
				stream.Write(buffer, offset, count);
			}
            catch(System.ArgumentNullException argNullEx)
            {
                throw new SpcfIOException(argNullEx);
            }
            catch(System.ArgumentOutOfRangeException argOutOfRange)
            {
                throw new SpcfIOException(argOutOfRange);
            }
            catch(System.ArgumentException argEx)
            {
                throw new SpcfIOException(argEx);
            }
            catch(System.IO.IOException ioEx)
            {
                throw new SpcfIOException(ioEx);
            }
            catch(NotSupportedException nse)
            {
                throw new SpcfInvalidOperationException(nse);
            }
            catch(System.ObjectDisposedException odEx)
            {
                throw new SpcfIOException(odEx);
            }
		}

		/// <summary>
		/// No capability check comes first. A stream that cannot seek typically throws
		/// NotSupportedException here, which surfaces as SpcfInvalidOperationException; IOException
		/// is not caught.
		/// </summary>
		public override long Length
		{
			get
			{
				try{
					return stream.Length;
				}
                catch(NotSupportedException nse)
                {
                    throw new SpcfInvalidOperationException(nse);
                }
                catch(System.ObjectDisposedException ode)
                {
                    throw new SpcfIOException(ode);
                }
				
			}
		}

		/// <summary>
		/// Same translation as Length, plus IOException, which becomes SpcfIOException.
		/// </summary>
		public override long Position
		{
			get
			{
				try
				{
					return stream.Position;
				}
				catch(System.IO.IOException ioEx)
				{
					throw new SpcfIOException(ioEx);
				}
                catch(NotSupportedException nse)
                {
                    throw new SpcfInvalidOperationException(nse);
                }
                catch(System.ObjectDisposedException ode)
                {
                    throw new SpcfIOException(ode);
                }
			}
		}

	}
}

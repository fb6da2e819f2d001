/*
 * Compresses and decompresses byte arrays in memory with SharpZipLib, in BZip2, GZip, Tar or Zip
 * format or with no compression, chosen by a Compression value. The static Compress and Decompress
 * create a short-lived instance per call that fixes the format, then wrap a MemoryStream in the
 * matching stream. Tar and Zip output holds a single entry named "data", and decompression reads
 * only the first entry.
 */
using System;
using Elsalix.PowerView.Common;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;

namespace Elsalix.PowerView.PQ
{
	public class PQCompression
	{
		private readonly Compression compression;

		protected PQCompression(Compression compression)
		{
			this.compression = compression;
		}

		private Stream GetCompressor(MemoryStream outputStream)
		{
			switch (compression)
			{
				case Compression.BZip2:
					// Block size 9 is the largest BZip2 allows.
					return new BZip2OutputStream(outputStream, 9);

				case Compression.GZip:
					return new GZipOutputStream(outputStream);

				case Compression.Tar:
					return new TarOutputStream(outputStream);

				case Compression.Zip:
				{
					ZipOutputStream zipOut = new ZipOutputStream(outputStream);
					// The Zip entry is opened here before any data is written. Tar waits until
					// Compress because its entry header needs the input length.
					zipOut.PutNextEntry(new ZipEntry("data"));
					return zipOut;
				}

				case Compression.None:
					return outputStream;

				default:
					throw new NotImplementedException("Compression type not implemented: "
						+ compression);
			}
		}

		private Stream GetDecompressor(MemoryStream outputStream)
		{
			switch (compression)
			{
				case Compression.BZip2:
					return new BZip2InputStream(outputStream);

				case Compression.GZip:
					return new GZipInputStream(outputStream);

				case Compression.Tar:
				{
					TarInputStream tarIn = new TarInputStream(outputStream);
					// Moving to the first entry makes reads return that entry's content rather
					// than archive headers.
					tarIn.GetNextEntry();
					return tarIn;
				}

				case Compression.Zip:
				{
					ZipInputStream zipIn = new ZipInputStream(outputStream);
					zipIn.GetNextEntry();
					return zipIn;
				}

				case Compression.None:
					return outputStream;

				default:
					throw new NotImplementedException("Compression type not implemented: "
						+ compression);
			}
		}

		private byte[] Compress(byte[] input)
		{
			byte[] result = null;
			using (MemoryStream ret = new MemoryStream(input.Length))
			{
				using (Stream st = GetCompressor(ret))
				{
					TarOutputStream tar = st as TarOutputStream;
					if (tar != null)
					{
						TarEntry entry = TarEntry.CreateTarEntry("data");
						entry.Size = input.Length;
						tar.PutNextEntry(entry);
					}
					st.Write(input, 0, input.Length);
					if (tar != null)
					{
						tar.CloseEntry();
					}
					// Closing the compressor flushes its trailing data into ret; ToArray still
					// works after the MemoryStream is closed.
					st.Close();
				}
				ret.Close();
				result = ret.ToArray();
			}

			return result;
		}

		private byte[] Decompress(byte[] input)
		{
			// With no compression the input array itself is returned, whereas Compress with None
			// returns a copy.
			if (compression == Compression.None)
			{
				return input;
			}
			byte[] result = null;
			using (MemoryStream ret = new MemoryStream(input.Length * 2))
			{
				using (MemoryStream mem = new MemoryStream(input))
				{
					using (Stream d = GetDecompressor(mem))
					{
						// Reads one byte at a time until ReadByte returns -1 at the end of the
						// stream.
						int i = d.ReadByte();
						while (i != -1)
						{
							ret.WriteByte((byte)i);
							i = d.ReadByte();
						}
						d.Close();
					}
				}
				ret.Close();
				result = ret.ToArray();
			}
			return result;
		}


		public static byte[] Compress(byte[] input, Compression compression)
		{
			return new PQCompression(compression).Compress(input);
		}

		public static byte[] Decompress(byte[] input, Compression compression)
		{
			return new PQCompression(compression).Decompress(input);
		}
	}
}

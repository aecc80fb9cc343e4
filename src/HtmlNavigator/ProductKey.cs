/*
 * Packs a version byte, a 2-bit edition, an update flag and a 27-bit counter into 48 bits, adds a
 * 10-bit checksum, and prints the result as a dashed 12-digit hex key. DecodeKey reverses this and
 * accepts the key only when the recomputed checksum matches. EncodeTicks and DecodeTicks carry a
 * 64-bit tick count across three such keys. The key-file methods save or load one such string, and
 * TrialExpired compares decoded ticks with the clock.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace HtmlNavigator
{
	public class ProductKey
	{
		
		/// <summary>
		/// Tests bit pos of value, where bit 0 is the least significant bit.
		/// </summary>
		private static bool BitRead(int value, int pos)
		{
			return ( (value & (int)Math.Pow(2, pos))== 0 )?false:true;
		}
		/// <summary>
		/// Only sets bits. It relies on the caller starting from zero, as ValueRead and
		/// BitArrayToKey do.
		/// </summary>
		private static void BitWrite(ref int value, int pos, bool bit)
		{
			if( bit )
			{
				value = value | (int)Math.Pow(2, pos);
			}
		}
		/// <summary>
		/// Stores value least-significant bit first at bitArray[pos..pos+length). The value must
		/// lie in [0, 2^length). For example, 5 with length 4 is written as 1,0,1,0.
		/// </summary>
		private static void ValueWrite(BitArray bitArray, int value, int pos, int length)
		{
			if( (value < 0) ||  (value >= Math.Pow(2, length)) )
			{
				throw new Exception("ProductKey Error #2" + pos);
			}
			for(int i= pos; i < pos + length; i++)
			{
				bitArray[i] = BitRead(value, i - pos);
			}
		}
		private static int ValueRead(BitArray bitArray, int pos, int length)
		{
			int value= 0;
			for(int i= pos; i < pos + length; i++)
			{
				BitWrite(ref value, i - pos, bitArray[i] );
			}
			return value;
		}
		/// <summary>
		/// Maps key character i to the nibble ending at the top of the array, so the first hex
		/// digit lands in bits 44 to 47 of a 48-bit array. Dashes are stripped first, so
		/// "ABCD-EF01-2345" and "ABCDEF012345" give the same bits. Only uppercase hex is matched.
		/// </summary>
		public static bool KeyToBitArray(string key, BitArray bitArray)
		{
			key= key.Replace("-", "");
			bool retVal = true;
			if( key.Length == 12 )
			{
				for(int i= 0; i < key.Length; i++)
				{	
					byte value= 0;	
					string keyElem= key.Substring(i, 1);	
					switch(keyElem)
					{
						case "0": value= 0;break;
						case "1": value= 1;break;
						case "2": value= 2;break;
						case "3": value= 3;break;
						case "4": value= 4;break;
						case "5": value= 5;break;
						case "6": value= 6;break;
						case "7": value= 7;break;
						case "8": value= 8;break;
						case "9": value= 9;break;
						case "A": value= 10;break;
						case "B": value= 11;break;
						case "C": value= 12;break;
						case "D": value= 13;break;
						case "E": value= 14;break;
						case "F": value= 15;break;
						default: retVal = false;break;
					}
					ValueWrite(bitArray, value, bitArray.Length - 4 -i*4, 4);
				}
			}
			else
			{
				retVal = false;
			}
			return retVal;
		}
		/// <summary>
		/// Builds the string from the lowest nibble upward by prepending. The dash after every
		/// fourth digit turns 48 bits into "XXXX-XXXX-XXXX".
		/// </summary>
		private static string BitArrayToKey(BitArray bitArray)
		{
			if( bitArray.Length % 4 != 0 )
			{
				throw new Exception("ProductKey Error #5");
			}
			string retVal= "";
			for(int i= 0; i < bitArray.Length/4; i++)
			{
				int hex= 0;

				BitWrite(ref hex, 0, bitArray[4*i+0]);
				BitWrite(ref hex, 1, bitArray[4*i+1]);
				BitWrite(ref hex, 2, bitArray[4*i+2]);
				BitWrite(ref hex, 3, bitArray[4*i+3]);
				
				retVal= hex.ToString("X") + retVal;
				if( (i != bitArray.Length/4 - 1) && (i % 4 == 3) )
				{
					retVal= "-" + retVal;
				}
			}
			return retVal;
		}
		/// <summary>
		/// Returns the bits as binary text, most significant bit first, with a dash between each
		/// group of 8 bits.
		/// </summary>
		private static string BitArrayToKeyBin(BitArray bitArray)
		{
			if( bitArray.Length % 4 != 0 )
			{
				throw new Exception("ProductKey Error #6");
			}
			string retVal= "";
			for(int i= 0; i < bitArray.Length; i++)
			{
				if( bitArray[i] == true )
				{
					retVal= "1" + retVal;
				}
				else
				{
					retVal= "0" + retVal;

				}
				if( (i != bitArray.Length - 1) && (i % 8 == 7) )
				{
					retVal= "-" + retVal;
				}
			}
			return retVal;
		}
		/// <summary>
		/// Combines the four data fields scaled by 1/π and keeps the low 10 bits. With version 1
		/// and the other fields 0, the terms are 6366+6366+9549+12732=35013, and 35013 &amp; 0x3FF
		/// = 197.
		/// </summary>
		private static int ChkSumCalc(BitArray bitArray)
		{
			int version= ValueRead(bitArray, 0, 8);
			int edition= ValueRead(bitArray, 8, 2);
			int update= ValueRead(bitArray, 10, 1);
			int counter= ValueRead(bitArray, 11, 27);
			int chkSum= 0;

			double PI= 3.141592653589793;
	
			chkSum += (int)( (double)(version + 1)/PI * 10000.0 );
			chkSum += (int)( (double)(edition + 1)/PI * 20000.0 );
			chkSum += (int)( (double)(update  + 1)/PI * 30000.0 );
			chkSum += (int)( (double)(counter + 1)/PI * 40000.0 );
			chkSum &= 0x3FF;

			return chkSum;
		}
		/// <summary>
		/// XORs bits 0 to 37 with the checksum in bits 38 to 47, 10 bits at a time (8 bits for the
		/// last chunk). The checksum bits themselves are left alone, so calling this twice restores
		/// the original bits. That is why both encode and decode use it.
		/// </summary>
		private static void ChkSumXor(BitArray bitArray)
		{
			int xor= ValueRead(bitArray, 38, 10);
			ValueWrite(bitArray, (ValueRead(bitArray, 0, 10) ^ xor) & 0x3FF, 0, 10);
			ValueWrite(bitArray, (ValueRead(bitArray, 10, 10) ^ xor) & 0x3FF, 10, 10);
			ValueWrite(bitArray, (ValueRead(bitArray, 20, 10) ^ xor) & 0x3FF, 20, 10);
			ValueWrite(bitArray, (ValueRead(bitArray, 30, 8) ^ xor) & 0xFF, 30, 8);
		}
		public static string EncodeKey(byte version, Edition edition, bool updateFlag, int counter)
		{
			// The edition must fit its 2-bit field and the counter its 27-bit field (below 2^27).
			// A negative counter is rejected later by ValueWrite.
			if( (byte)edition >= (byte)4 )
			{
				throw new Exception("ProductKey Error!");
			}
			if( counter >= 0x08000000 )
			{
				throw new Exception("ProductKey Error!");
			}

			int update= 0;
			if( updateFlag )
			{
				update= 1;
			}

			BitArray bitArray= new BitArray(48);
			ValueWrite(bitArray, version, 0, 8);
			ValueWrite(bitArray, (byte)edition, 8, 2);
			ValueWrite(bitArray, update, 10, 1);
			ValueWrite(bitArray, counter, 11, 27);
			
			int chkSum= 0;
			// The checksum is computed on the plain fields before they are scrambled by ChkSumXor.
			chkSum= ChkSumCalc(bitArray);
			ValueWrite(bitArray, chkSum, 38, 10);
			ChkSumXor(bitArray);
			
			return BitArrayToKey(bitArray);
		}

		public static bool DecodeKey(string productKey, out byte version, out Edition edition, out bool updateFlag, out int counter, bool throwException)
		{

			bool retVal= false;

			// Outputs get defaults first, so callers see these values whenever decoding fails.
			version = 0;
			edition = Edition.Trial;
			updateFlag = false;
			counter = 0;

			BitArray bitArray= new BitArray(48);
			if( KeyToBitArray(productKey, bitArray) )
			{
				// Unscrambles the fields before recomputing the checksum to compare with the
				// stored one.
				ChkSumXor(bitArray);

				int xorValue= ValueRead(bitArray, 38, 10);
				int chkSum= 0;
				chkSum= ChkSumCalc(bitArray);
				retVal= (xorValue == chkSum);
				
				if( retVal )
				{
					int update;
					version   = (byte)ValueRead(bitArray, 0, 8);
					edition   = (Edition)ValueRead(bitArray, 8, 2);
					update  = ValueRead(bitArray, 10, 1);
					counter = ValueRead(bitArray, 11, 27);
					if( (byte)update == (byte)1 )
					{
						updateFlag = true;
					}

					retVal= true;
				}
			}

			if( throwException && !retVal )
			{
				throw new Exception("Invalid product key!");
			}

			return retVal;
		}

		public static string EncodeTicks(byte version, Edition edition, bool trialExpiredFlag, long ticks)
		{

			// The low 8 bits of this tick-derived value are placed in the version byte of the
			// second and third keys.
			int chkSum= (int)((double)(ticks + 1) / Math.PI * 20000.0);
			chkSum &= 0xFF;

			// Splits ticks into three 22-bit pieces, each well under the 27-bit counter limit.
			// Stripping dashes gives 3×12 = 36 hex characters.
			int counter1= (int)(ticks >> 0) & 0x3FFFFF;
			int counter2= (int)(ticks >> 22) & 0x3FFFFF;
			int counter3= (int)(ticks >> 44) & 0x3FFFFF;

			string key1= ProductKey.EncodeKey(version, (Edition)(edition), trialExpiredFlag, counter1);
			string key2= ProductKey.EncodeKey((byte)chkSum, (Edition)(edition), trialExpiredFlag, counter2);
			string key3= ProductKey.EncodeKey((byte)chkSum, (Edition)(edition), trialExpiredFlag, counter3);
			string key= key1 + key2 + key3;
			key= key.Replace("-", "");
			return key;
		}

		public static bool DecodeTicks(string ticksKey, out byte version, out Edition edition, out bool trialExpiredFlag, out long ticks, bool throwException)
		{
			version = 0;
			edition = Edition.Trial;
			trialExpiredFlag = false;
			ticks = 0;
			
			bool retVal= true;

			// Expects exactly the 36-character output of EncodeTicks and splits it into three
			// 12-character keys.
			if( ticksKey.Length == (6 * 6) )
			{
				string key1= ticksKey.Substring(0, 6 * 2);
				string key2= ticksKey.Substring(6 * 2, 6 * 2);
				string key3= ticksKey.Substring(6 * 4, 6 * 2);

				byte chkSum;

				int counter1;
				int counter2;
				int counter3;

				// All three keys must validate. Edition and flag come from the last key decoded.
				retVal &= DecodeKey(key1, out version, out edition, out trialExpiredFlag, out counter1, false);
				retVal &= DecodeKey(key2, out chkSum, out edition, out trialExpiredFlag, out counter2, false);
				retVal &= DecodeKey(key3, out chkSum, out edition, out trialExpiredFlag, out counter3, false);
				
				// Reassembles the pieces at bit offsets 0, 22 and 44, mirroring EncodeTicks.
				ticks= 0;
				ticks += (counter1 & 0x3FFFFF);	
				ticks += (long)(counter2 & 0x3FFFFF) << 22;	
				ticks += (long)(counter3 & 0x3FFFFF) << 44;

				if( !retVal )
				{
					ticks= 0;
				}
			}
			else
			{
				retVal= false;
			}

			if( throwException && !retVal )
			{
				throw new Exception("Invalid product key!");
			}

			return retVal;
		}
	
		/// <summary>
		/// Overwrites the file with the single key line.
		/// </summary>
		public static void KeyFileWrite(string keyTicks)
		{
			string fileName= Utils.UriAbsFilename("", "HtmlNavigator.bin");

			System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName);
			sw.WriteLine(keyTicks);
			sw.Close();
		}	
	
		/// <summary>
		/// Any failure, such as a missing file, yields false and an empty string. A message box is
		/// shown only when showError is set.
		/// </summary>
		public static bool KeyFileRead(out string keyTicks, bool showError)
		{
			bool retVal= true;
			
			keyTicks= "";
			try
			{
				string fileName= Utils.UriAbsFilename("", "HtmlNavigator.bin");

				System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
				keyTicks= sr.ReadLine();
				sr.Close();
			}
			catch(Exception e)
			{
				retVal= false;
				keyTicks= "";
				if( showError )
				{
					MessageBox.Show(String.Format("Could not read file! ({0})", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			
			return retVal;			
		}	
		
		/// <summary>
		/// Treats ticks as a DateTime tick count and reports expiry once the current local time is
		/// past it.
		/// </summary>
		public static bool TrialExpired(long ticks)
		{
			DateTime dateTime= new DateTime(ticks);
			return (DateTime.Now.Ticks > dateTime.Ticks);
		}
	}
}

/*
 * Sets up the licence details at startup. CheckSignature copies 200 bytes from the embedded table
 * into the shared Info buffer and runs a fixed chain of in-place byte transforms on it. It then
 * compares the 32-bit value at offset 100 with a constant. A match fills Licensee from fixed
 * offsets and marks the copy as full. Any other value gives evaluation details.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace BigPrint
{
static class Verify
{

static byte[] Info;
/// <summary>
/// Goes from the second-last index down to 0 and swaps each byte with one at index k through
/// Length-1; shift % range keeps the partner inside that span.
/// </summary>
private static void SelectionUnsort_b(int Seed)
  {
  for (int k = Info.Length-2; k >= 0; k--)
    {
    int range = Info.Length - k;
    int shift = (Seed >> (k & 3)) + Seed / (k + 1) % (1000 - k);
    int swap = k + shift % range;
    byte t = Info[k];
    Info[k] = Info[swap];
    Info[swap] = t;
    }
  }

  //apply bits of a seed randomly to array of bytes
private static void XorData(uint Seed)
  {
  // The cast keeps only the low 8 bits of the seed expression, which also changes with the index.
  for (int k = 0; k < Info.Length; k++)
    Info[k] = (byte)(Info[k] ^ (Seed + k * 7 + (Seed >> (k % 21))));
  }


private static void DataSmear_b()  //forward backward
  {
  // Goes right to left, so each byte uses its already-updated right neighbour and its
  // not-yet-updated left one. Index 0 and the last byte stay unchanged.
  for (int k = Info.Length-2; k > 0; k -= 1)
    Info[k] = (byte) (Info[k] - Info[k-1]*3 + Info[k+1]*23);
  }

private static void DoDecoding()
  {
  // Each step works on the output of the one before, so the order and the seeds must stay exactly
  // as they are.
  DataSmear_b();
  SelectionUnsort_b(0x2476A122);  //611754274
  XorData(0x112213FD);   //287446013
  DataSmear_b();
  SelectionUnsort_b(0x6830A566);   //1748018534
  XorData(0x6F24D152);   //1864683858
  }

private static string ExtractStringFromByteArray(byte[] ByteArray, int start, int length)
  {
  //0 terminate it
  byte[] temp=new byte[100];   //we need it 0 terminated for easy conversion to strings
  // Copying into a zeroed 100-byte buffer ends short fields with NUL. A length over 100 throws.
  Array.Copy(ByteArray,start,temp,0,length);
  var s = Encoding.ASCII.GetString(temp);
  Debug.Write(s);
  int Zterm = s.IndexOf('\0');
  if (Zterm >= 0) s = s.Substring(0, Zterm);
  return(s);
  }


  private static byte[] cpydis =
    {
    0xA1,0x3F,0xC1,0x43,0x66,0x2E,0x08,0x55,0xC2,0x65,0x3F,0x6E,0xB2,0xBD,0x4B,0x5E,
    0xED,0x92,0xED,0x40,0x27,0x6A,0x21,0xFB,0xE5,0xDB,0x05,0x7A,0x64,0x75,0x04,0x6D,
    0x94,0x70,0x5D,0x27,0x8C,0xCF,0x60,0xCC,0x14,0xFA,0xD1,0xED,0x6D,0x5D,0x09,0x15,
    0x4F,0xB9,0x15,0x1B,0x36,0x45,0x26,0x30,0xA1,0x4F,0xC2,0x83,0x76,0x2E,0x08,0x55,
    0xB9,0x63,0x36,0x19,0xB2,0xE7,0xE1,0x95,0x28,0x72,0x18,0x60,0x44,0x36,0xC1,0x14,
    0x03,0x5B,0xB3,0x62,0xAA,0x15,0x48,0x71,0xA3,0x42,0x89,0x8E,0xE7,0x2A,0x12,0x38,
    0x3A,0x84,0x73,0xE7,0x60,0x50,0xBE,0x21,0x77,0xC2,0xC6,0x86,0x97,0xA1,0x40,0x9F,
    0x93,0x6E,0x7A,0xBB,0xFE,0x20,0x8A,0x52,0x0C,0x25,0x9A,0x97,0xDF,0xC8,0x30,0xA5,
    0x66,0x2E,0x58,0xD9,0x02,0x95,0xAC,0xE0,0x60,0xF1,0xA5,0x8D,0x00,0xDA,0x65,0x58,
    0x56,0x67,0x11,0xFA,0x7A,0x7D,0x58,0x03,0x58,0x56,0x67,0x11,0xFA,0x7A,0x7D,0x58,
    0x03,0x5B,0xB3,0x62,0xAA,0x15,0x48,0x71,0x53,0x5C,0x00,0x17,0x96,0xFB,0xB1,0x0B,
    0x75,0xF3,0x25,0x0F,0x08,0xB6,0xF6,0x40,0xA1,0x4F,0xC2,0x83,0x03,0x5B,0xB3,0x62,
    0x00,0xDA,0x65,0x58,0x8C,0xCF,0x60,0xCC,0xF3,0x15,0xA8,0x77,0xAC,0xCC,0xAF,0xD5
    };

public static void CheckSignature()
  {
  Info = new byte[200];
  // The table has 208 bytes, so offset 8 plus 200 reaches exactly its end.
  Array.Copy(cpydis, 8, Info, 0, 200);
  DoDecoding();
  // Bytes 100 to 103 lie between the 50-byte email field and the address that starts at 104.
  int Signature = BitConverter.ToInt32(Info, 100);
  if (Signature != 0x4DEF2412)              //that's  the magic signature
    {
    /* evaluation copy */
    Licensee.Name = "Eval copy";
    Licensee.Email = "eval@bigprint-home.example";
    Licensee.TxnParm = "tx=eval";
    Licensee.Address = "";
    Licensee.IsFullVersion = false;
    Licensee.ShowMessage = true;
    }
  else
    {
    Licensee.Name = ExtractStringFromByteArray(Info, 0, 50);
    Licensee.Email = ExtractStringFromByteArray(Info, 50, 50);
    Licensee.Address = ExtractStringFromByteArray(Info, 104, 64);
    Licensee.TxnParm = ExtractStringFromByteArray(Info, 168, 32);  //name test features
    Licensee.IsFullVersion = true;
    Licensee.ShowMessage = false;      //dont show messages to tell people to buy
    // This one transaction value turns on Program.TestFeatures, which also makes LoadSettings
    // reset colour balance.
    if (Licensee.TxnParm == "tx=11223344")
      Program.TestFeatures = true;
    }
  }

public static LicenseeInfo Licensee;
}
}

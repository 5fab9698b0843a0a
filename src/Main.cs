using System;
using System.IO;
using System.Text;

namespace To8XV
{

public class Main
{
    // Constants //
    private const int _WRONG_NUM_ARGUMENTS = 1;
    private const int _UNKNOWN_EXCEPTION = 2;

    private const int _NUM_ARGUMENTS = 2;

    // Size of unknown empty array
    private const int _EMPTY_ARRAY_SIZE = 128;

    [STAThread]
    public static void Run(string[] args)
    {
        // Check for a valid number of arguments
        if (args.Length != _NUM_ARGUMENTS)
        {
            _DisplayUsage(_WRONG_NUM_ARGUMENTS, "Invalid number of arguments!");
            return;
        }

        ushort checksum;
        ushort dataSectionLength;
        byte[] unknownArray;
        FileStream binFile;
        FileInfo binFileInfo;
        byte[] binFileData;
        byte[] varName;
        FileStream convertedFile = null;
        byte[] temp;
        int i;
        int tempB;

        try
        {
            // Open and load contents of input file into memory
            binFile = new FileStream(args[0], FileMode.Open);
            binFileInfo = new FileInfo(args[0]);
            binFileData = new byte[Convert.ToInt32(binFileInfo.Length - 1) + 1];
            // Assumes a single Read fills the buffer. The length is taken from FileInfo, not from
            // the stream.
            binFile.Read(binFileData, 0, Convert.ToInt32(binFileInfo.Length));
            binFile.Close();

            // Create new output file
            convertedFile = new FileStream(args[1] + ".8xv", FileMode.Create);

            // Generate checksum and file header
            checksum = 34;
            // Zero-filled padding. The header writes only its first 42 bytes.
            unknownArray = new byte[_EMPTY_ARRAY_SIZE + 1];
            // Eight name bytes. A name longer than 8 characters throws IndexOutOfRangeException.
            varName = new byte[8];
            // The checksum is a 16-bit sum of every byte after the data-section length word. It
            // starts at 34, which covers the fixed bytes 13 and 21, and adds the name bytes here
            // because the name is written later.
            for (i = 0; i <= args[1].Length - 1; i++)
            {
                // Upper-cases the name. A non-ASCII character becomes '?' through the ASCII
                // encoding.
                varName[i] = Encoding.ASCII.GetBytes(args[1].ToUpper()[i].ToString())[0];
                checksum = Convert.ToUInt16((checksum + varName[i]) & 0xFFFF);
            }

            // Declared data-section length: the 13-byte variable header plus the two length words,
            // the data and its two-byte checksum. For a 100-byte input this gives 119. It is cast
            // to ushort, so inputs near 64 KB make Convert.ToUInt16 throw an OverflowException.
            dataSectionLength = Convert.ToUInt16(binFileInfo.Length + 13 + 2 + 2 + 2);

            // Write the 8XV header
            convertedFile.Write(Encoding.ASCII.GetBytes("**TI83F*"), 0, 8);
            convertedFile.Write(new byte[] { 26, 10, 0 }, 0, 3);
            convertedFile.Write(unknownArray, 0, 42);
            convertedFile.Write(BitConverter.GetBytes(dataSectionLength), 0, 2);
            convertedFile.Write(new byte[] { 13, 0 }, 0, 2);

            // Write length of data + 2 counts twice
            temp = BitConverter.GetBytes(Convert.ToUInt16(binFileInfo.Length + 2));
            // The length bytes are added before they are written, so the checksum matches the
            // file's byte order.
            checksum = Convert.ToUInt16((checksum + temp[0]) & 0xFFFF);
            checksum = Convert.ToUInt16((checksum + temp[1]) & 0xFFFF);
            convertedFile.Write(temp, 0, 2);

            // AppVariable type id
            convertedFile.WriteByte(21);

            // Write variable name
            convertedFile.Write(varName, 0, 8);

            // Write the unknowns
            convertedFile.WriteByte(0);
            convertedFile.WriteByte(0);

            // Write length of data + 2 counts twice
            temp = BitConverter.GetBytes(Convert.ToUInt16(binFileInfo.Length + 2));
            checksum = Convert.ToUInt16((checksum + temp[0]) & 0xFFFF);
            checksum = Convert.ToUInt16((checksum + temp[1]) & 0xFFFF);
            convertedFile.Write(temp, 0, 2);

            // Write the actual length of the data
            temp = BitConverter.GetBytes(Convert.ToUInt16(binFileInfo.Length));
            checksum = Convert.ToUInt16((checksum + temp[0]) & 0xFFFF);
            checksum = Convert.ToUInt16((checksum + temp[1]) & 0xFFFF);
            convertedFile.Write(temp, 0, 2);

            for (i = 0; i <= binFileData.Length - 1; i++)
            {
                // Widened to int so the add cannot overflow before masking back to 16 bits.
                tempB = checksum;
                tempB += binFileData[i];
                checksum = Convert.ToUInt16(tempB & 0xFFFF);
            }
            convertedFile.Write(binFileData, 0, binFileData.Length);

            // We are done writing to file now, so write the checksum and close

            // Write checksum
            convertedFile.Write(BitConverter.GetBytes(checksum), 0, 2);
            convertedFile.Close();
        }
        catch (Exception ex)
        {
            // Any I/O, overflow or name-length failure lands here and sets exit code 2. A partly
            // written output file is closed and deleted.
            if (convertedFile != null)
            {
                convertedFile.Close();
                File.Delete(convertedFile.Name);
            }
            _DisplayUsage(_UNKNOWN_EXCEPTION, ex.Message);
        }
    }

    private static void _DisplayUsage(int exitCode, string msg)
    {
        Console.WriteLine("To8XV " + My.MyProject.Application.Info.Version.ToString(3));
        Console.WriteLine("------------------------------------------------------");
        Console.WriteLine("Usage: To8XV <BIN file> <8XV file name (no extension)>");
        Console.WriteLine("Converts a binary image to an 8XV AppVar variable.");
        Console.WriteLine();
        Console.WriteLine("Examples: To8XV data.bin MYTEST");
        Console.WriteLine("  Creates an AppVar called MYTEST.8XV with oncalc name");
        Console.WriteLine("  \"MYTEST\" and with same size as data.bin.");
        Console.WriteLine();
        Console.Write("ERROR: " + msg);
        Environment.ExitCode = exitCode;
    }
}
}

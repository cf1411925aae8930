// Stand-in for the FastDBF library (SocialExplorer.IO.FastDBF), which no package registry here
// serves. It reads dBase III files and holds only the members that this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SocialExplorer.IO.FastDBF
{
    public class DbfFile
    {
        readonly Encoding encoding;
        FileStream stream;
        DbfHeader header;
        int current = -1;

        public DbfFile(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public DbfHeader Header
        {
            get { return header; }
        }

        /// <summary>
        /// Reads the 32-byte header and the 32-byte field descriptors that end at 0x0D.
        /// </summary>
        public void Open(string path, FileMode mode)
        {
            Close();
            stream = new FileStream(path, mode, FileAccess.Read);
            byte[] head = ReadBytes(32);
            header = new DbfHeader(encoding, BitConverter.ToInt32(head, 4),
                                   BitConverter.ToUInt16(head, 8), BitConverter.ToUInt16(head, 10));
            int offset = 1;
            while (ReadBytes(1)[0] != 0x0D)
            {
                byte[] descriptor = ReadBytes(31);
                header.Fields.Add(new[] { offset, descriptor[15] });
                offset += descriptor[15];
            }
        }

        /// <summary>
        /// Reads the record at index, counted from 0. The record keeps its leading deletion flag.
        /// </summary>
        public bool Read(int index, DbfRecord record)
        {
            if (index < 0 || index >= header.RecordCount)
                throw new ArgumentOutOfRangeException("index");
            stream.Seek(header.HeaderLength + (long)index * header.RecordLength, SeekOrigin.Begin);
            record.Data = ReadBytes(header.RecordLength);
            current = index;
            return true;
        }

        public bool ReadNext(DbfRecord record)
        {
            return current + 1 < header.RecordCount && Read(current + 1, record);
        }

        public void Close()
        {
            if (stream != null)
                stream.Dispose();
            stream = null;
            current = -1;
        }

        byte[] ReadBytes(int count)
        {
            var bytes = new byte[count];
            if (stream.Read(bytes, 0, count) != count)
                throw new EndOfStreamException();
            return bytes;
        }
    }

    public class DbfHeader
    {
        internal readonly Encoding Encoding;
        internal readonly int HeaderLength;
        internal readonly int RecordLength;
        /// <summary>Each field as its offset in the record and its length.</summary>
        internal readonly List<int[]> Fields = new List<int[]>();

        internal DbfHeader(Encoding encoding, int recordCount, int headerLength, int recordLength)
        {
            Encoding = encoding;
            RecordCount = recordCount;
            HeaderLength = headerLength;
            RecordLength = recordLength;
        }

        public int RecordCount { get; private set; }
    }

    public class DbfRecord
    {
        readonly DbfHeader header;
        internal byte[] Data;

        public DbfRecord(DbfHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// The field's text as stored, padding included.
        /// </summary>
        public string this[int column]
        {
            get { return header.Encoding.GetString(Data, header.Fields[column][0], header.Fields[column][1]); }
        }
    }
}

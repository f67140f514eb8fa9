using System;

namespace R3.RSS
{
	public class Item
	{
        public Channel Parent;
        public String Title;
        public String Description;
        public DateTime Date;
        public String Link;
        public String ContentEncoded;
        public Enclosure Enclosure;
        /// <summary>
        /// New items start unread until LoadReadList finds their key in read.lst.
        /// </summary>
        public bool Unread = true;
	}

    public class Enclosure
    {
        public String URL;
        public long Length;
        public String Type;
    }
}

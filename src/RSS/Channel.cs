/*
 * Loads an RSS 1.0 or RSS 2.0 feed through the disk cache and holds its title and items. Read
 * picks the format from the document root: rdf:RDF selects Read_10, an rss element with version
 * 2.0 selects Read_20, and any other root leaves Items empty. After parsing, every item is pointed
 * back to this channel so that lists mixing several channels can show each item's owner.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace R3.RSS
{
	public class Channel
	{
		/// <summary>
		/// 特別指定
		/// </summary>
		public string Special;
		public DateTime? Date;
		public int? ContentLength;
		public string URL;
		public string Title;
		public string Description;
		public List<Item> Items;

		public void Read(string url)
		{
			URL = url;
			if( Items != null ){
				Items.Clear();
			}
			Items = new List<Item>();

			// ▼ データ取得
			XmlDocument xml = new XmlDocument();
			// An existing cache file is used instead of the network, so repeated reads of one URL
			// return the same content until DeleteChannel removes the entry.
			Cache.CacheManager.ReadChannel(ref xml, URL );

			// ▼ RSS1.0か
			string xpath = "/rdf:RDF";

			// ▼ 名前空間の追加
			XmlNamespaceManager xmgr = new XmlNamespaceManager( xml.NameTable );
			xmgr.AddNamespace( "rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#" );

			// ▼ xpath指定して
			var list = xml.SelectNodes( xpath, xmgr );

			// ▼ ノードがあったら
			if( list.Count != 0 )
			{
				// ▼ RSS1.0解析
				Read_10( xml );

				// ▼ 親を設定
				SetParent();
				return;
			}

			// ▼ RSS2.0か
			xpath = "/rss[@version=\"2.0\"]";

			// ▼ ノードがあるか
			list = xml.SelectNodes( xpath, xmgr );
			if( list.Count != 0 )
			{
				// ▼ RSS2.0解析
				Read_20( xml );

				// ▼ 親を設定
				SetParent();
				return;
			}
		}

		/// <summary>
		/// 親を設定
		/// </summary>
		private void SetParent()
		{
			foreach( Item info in Items )
			{
				info.Parent = this;
			}
		}

		private void Read_10( XmlDocument xml )
		{
			// ▼ xpath指定して
			var xpath = "/rdf:RDF/def:channel";

			// ▼ 名前空間の追加
			XmlNamespaceManager xmgr = new XmlNamespaceManager( xml.NameTable );
			xmgr.AddNamespace( "def", "http://purl.org/rss/1.0/" );
			xmgr.AddNamespace( "rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#" );

			var list = xml.SelectNodes( xpath, xmgr );
			foreach( XmlNode work in list )
			{
				// Children are matched by name as written in the document, and only the title is
				// taken from the channel.
				foreach( XmlNode element in work )
				{
					switch( element.Name )
					{
					case "title":
						Title = element.InnerText;
						break;
					}
				}
			}

			// ▼ xpath指定して
			xpath = "/rdf:RDF/def:item";
			list = xml.SelectNodes( xpath, xmgr );
			foreach( XmlNode work in list )
			{
				Item info = new Item();
				foreach( XmlNode element in work )
				{
					switch( element.Name )
					{
					case "title":
						info.Title = element.InnerText;
						break;
					// The dc prefix is matched as literal text, so a feed that binds that
					// namespace to another prefix leaves Date unset; DateTime.Parse throws on a
					// value it cannot read, which ends the whole Read.
					case "dc:date":
						info.Date = DateTime.Parse( element.InnerText );
						break;
					case "description":
						info.Description = element.InnerText;
						break;
					case "link":
						info.Link = element.InnerText;
						break;
					}
				}
				Items.Add( info );
			}
		}

		private void Read_20( XmlDocument xml )
		{

			// ▼ xpath指定して
			var xpath = "/rss/channel";
			// RSS 2.0 elements carry no namespace, so these paths need no namespace manager.
			var list = xml.SelectNodes( xpath );
			foreach( XmlNode work in list )
			{
				foreach( XmlNode element in work )
				{
					switch( element.Name )
					{
					case "title":
						Title = element.InnerText;
						break;
					}
				}
			}

			// ▼ xpath指定して
			xpath = "/rss/channel/item";
			list = xml.SelectNodes( xpath );
			foreach( XmlNode work in list )
			{
				Item info = new Item();
				foreach( XmlNode element in work.ChildNodes )
				{
					switch( element.Name )
					{
					case "title":
						info.Title = element.InnerText;
						break;
					case "dc:date":
						info.Date = DateTime.Parse( element.InnerText );
						break;
					// When an item has both dc:date and pubDate, the one that comes later in the
					// item sets Date.
					case "pubDate":
						info.Date = DateTime.Parse( element.InnerText );
						break;
					case "description":
						info.Description = element.InnerText;
						break;
					case "link":
						info.Link = element.InnerText;
						break;
					case "content:encoded":
						info.ContentEncoded = element.InnerText;
						break;
					case "enclosure":
						// Each enclosure element creates an Enclosure even when it has no
						// attributes; a missing or non-numeric length leaves Length at 0.
						info.Enclosure = new Enclosure();
						XmlAttribute xa = element.Attributes["url"];
						if( xa != null )
						{
							info.Enclosure.URL = xa.InnerText;
						}
						xa = element.Attributes["length"];
						if( xa != null )
						{
							long.TryParse( xa.InnerText, out info.Enclosure.Length );
						}
						xa = element.Attributes["type"];
						if( xa != null )
						{
							info.Enclosure.Type = xa.InnerText;
						}
						break;
					}
				}
				Items.Add( info );
			}
		}
	}
}

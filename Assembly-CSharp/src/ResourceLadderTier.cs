/*
 * Builds ladder tier data from an XML element: LoadFrom reads the id attribute, then the personal
 * section, then the clan section. Each tier element becomes a Tier, and each nested semiTier
 * becomes a child Tier. Personal tiers take their colours from the XML, while clan tiers use
 * white. Semi-tiers copy their parent's colours and never get semi-tiers of their own, so nesting
 * stops at one level.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ResourceLadderTier : ResourceBase {
	public class Tier {
		public string name;
		public int border;
		public int top;
		public int rank;
		public List<Tier> semiTiers;
		public Color lightColor;
		public Color textColor;

		/// <summary>
		/// semiTiers defaults to null, but LoadFrom always replaces it with a list, which is empty
		/// when the tier has no semiTier elements.
		/// </summary>
		public Tier(string name, int border, int top, int rank, Color lightColor, Color textColor, List<Tier> semiTiers = null) {
			this.name = name;
			this.border = border;
			this.rank = rank;
			this.semiTiers = semiTiers;
			this.lightColor = lightColor;
			this.textColor = textColor;
			this.top = top;
		}
	}

	/// <summary>
	/// LoadFrom fills these lists in XML element order; they are not sorted by rank.
	/// </summary>
	public List<Tier> personal = new List<Tier>();
	public List<Tier> clan = new List<Tier>(); 
	
	public ResourceLadderTier (int id) : base(id) {
	}

	public static ResourceLadderTier LoadFrom(XmlNode n)
	{
		var l = new ResourceLadderTier (int.Parse (n.Attributes["id"].InnerText)); ;
		{
			// Both the personal and the clan child must exist: SelectSingleNode returns null when
			// nothing matches, and the chained SelectNodes call would then throw.
			var pnodes = n.SelectSingleNode("personal").SelectNodes("tier");
			for (int i = 0; i < pnodes.Count; ++i) {
				var pn = pnodes[i];
				var name = Utility.GetChildText(pn, "name", string.Empty);
				// int.Parse throws on non-integer text, so one malformed border, top or rank value
				// stops the whole load.
				var border = int.Parse( Utility.GetChildText(pn, "border", "0" ));
				var top = int.Parse( Utility.GetChildText(pn, "top", "0" ));
				var rank = int.Parse( Utility.GetChildText(pn, "rank", "0" ));
				var lightColor = pn.SelectSingleNode("lightColor");
				// Each 0-255 channel attribute is scaled to Unity's 0-1 range, so r="128" gives
				// 128/255 ≈ 0.502. The three-argument Color leaves alpha at 1.
				var lc = new Color ( float.Parse( Utility.GetAttributeText(lightColor, "r"))/255f, float.Parse( Utility.GetAttributeText(lightColor, "g") )/255f, float.Parse( Utility.GetAttributeText(lightColor, "b") )/255f);
				var textcolor = pn.SelectSingleNode("textColor");
				var tc = new Color ( float.Parse( Utility.GetAttributeText(textcolor, "r"))/255f, float.Parse( Utility.GetAttributeText(textcolor, "g") )/255f, float.Parse( Utility.GetAttributeText(textcolor, "b") )/255f);
				var semiTiers = pn.SelectNodes ("semiTier");
				var tier = new Tier (name, border, top, rank, lc, tc);
				var semilist = new List<Tier> ();
				for (int j = 0; j < semiTiers.Count; j++) {
					var stn = semiTiers[j];
					var stname = Utility.GetChildText(stn, "name", string.Empty);
					var stborder = int.Parse (Utility.GetChildText(stn, "border", "0"));
					var sttop = int.Parse (Utility.GetChildText(stn, "top", "0"));
					var strank = int.Parse (Utility.GetChildText(stn, "rank", "0"));
					// Semi-tiers reuse the parent's lc and tc instead of reading colour elements
					// of their own.
					semilist.Add (new Tier (stname, stborder, sttop, strank, lc, tc));
				}
				tier.semiTiers = semilist;
				l.personal.Add (tier);
			}

		}
		{
			var cnodes = n.SelectSingleNode("clan").SelectNodes("tier");
			for (int i = 0; i < cnodes.Count; ++i) {
				var cn = cnodes[i];
				var name = Utility.GetChildText(cn, "name", string.Empty);
				var border = int.Parse( Utility.GetChildText(cn, "border", "0" ));
				var top = int.Parse( Utility.GetChildText(cn, "top", "0" ));
				var rank = int.Parse( Utility.GetChildText(cn, "rank", "0" ));
				var semiTiers = cn.SelectNodes ("semiTier");
				// Clan tiers read no colour elements and use Color.white for both the light colour
				// and the text colour.
				var ctier = new Tier (name, border, top, rank, Color.white, Color.white);
				var semilist = new List<Tier> ();
				for (int j = 0; j < semiTiers.Count; j++) {
					var stn = semiTiers[j];
					var stname = Utility.GetChildText(stn, "name", string.Empty);
					var stborder = int.Parse (Utility.GetChildText(stn, "border", "0"));
					var sttop = int.Parse (Utility.GetChildText(stn, "top", "0"));
					var strank = int.Parse (Utility.GetChildText(stn, "rank", "0"));

					semilist.Add (new Tier (stname, stborder, sttop, strank, Color.white, Color.white));
				}
				ctier.semiTiers = semilist;
				l.clan.Add (ctier);
			}
		}
		return l;
	}
}

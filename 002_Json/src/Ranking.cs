using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// A track's ranking among the player's friends: the best record of each friend who has one,
/// fastest first. Read from the ranking server's answer, &lt;ranking&gt; of &lt;record fbid track time date&gt;.
/// </summary>
public class Ranking
{
	public class Entry
	{
		public string fbid_;
		public string name_;
		public float time_;
	}

	public int track_;
	public RankingType type_;
	public List<Entry> entries_ = new List<Entry>();

	/// <summary>
	/// Keeps the records of the given track by the named friends (fbid to name); THIS_MONTH keeps
	/// only records dated in the month of now.
	/// </summary>
	public static Ranking Read(string xml, int track, RankingType type, Dictionary<string, string> friends, System.DateTime now)
	{
		Ranking ranking = new Ranking();
		ranking.track_ = track;
		ranking.type_ = type;
		Dictionary<string, Entry> best = new Dictionary<string, Entry>();

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlElement rec in doc.DocumentElement.GetElementsByTagName("record"))
		{
			string fbid = rec.GetAttribute("fbid");
			if (!friends.ContainsKey(fbid) || int.Parse(rec.GetAttribute("track")) != track)
				continue;
			if (type == RankingType.THIS_MONTH)
			{
				System.DateTime date = System.DateTime.Parse(rec.GetAttribute("date"), CultureInfo.InvariantCulture);
				if (date.Year != now.Year || date.Month != now.Month)
					continue;
			}
			float time = float.Parse(rec.GetAttribute("time"), CultureInfo.InvariantCulture);
			if (!best.ContainsKey(fbid) || time < best[fbid].time_)
			{
				Entry e = new Entry();
				e.fbid_ = fbid;
				e.name_ = friends[fbid];
				e.time_ = time;
				best[fbid] = e;
			}
		}
		ranking.entries_.AddRange(best.Values);
		ranking.entries_.Sort((a, b) => a.time_.CompareTo(b.time_));
		return ranking;
	}
}

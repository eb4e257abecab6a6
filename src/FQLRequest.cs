/*
 * Builds a GET request to the fixed FQL endpoint carrying the query, an access token and a request
 * for XML output.
 */
using UnityEngine;

public class FQLRequest : GetRequest 
{
	public const string FQL_BASE_URL = "https://api.facebook.com/method/fql.query";
	
	public FQLRequest(string query, string accessToken) : base(FQL_BASE_URL)
	{
		base.AddField("format", "xml");
		base.AddField("query", query);
		base.AddField("access_token", accessToken);
	}
}

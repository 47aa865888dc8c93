/// <summary>
/// Plain mutable container grouping a code, timestamp, message, data, errors and request id.
/// </summary>
public class Root
{
	public int code { get; set; }
	public int timestamp { get; set; }
	public string message { get; set; }
	public Data data { get; set; }
	public Errors errors { get; set; }
	public string request_id { get; set; }
}

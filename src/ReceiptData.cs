/// <summary>
/// One store receipt waiting for the game server: product id, store transaction id, purchase time.
/// </summary>
public class ReceiptData
{
	public int _pid;
	public string _tid;
	public System.DateTime _time;

	public ReceiptData(int pid, string tid, System.DateTime time)
	{
		_pid = pid;
		_tid = tid;
		_time = time;
	}
}

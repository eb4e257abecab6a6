namespace KartGame.KartSystems
{
	/// <summary>
	/// Makes one kind of GoKart from the values its constructor kept.
	/// </summary>
	public abstract class GoKartBuilder
	{
		public abstract GoKart Build();
	}
}

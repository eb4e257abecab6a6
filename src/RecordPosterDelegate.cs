/// <summary>
/// Callback type that receives a RecordPoster.
/// </summary>
public delegate void RecordPosterDelegate(RecordPoster u);

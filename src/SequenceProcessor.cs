using System.Collections.Generic;

/// <summary>
/// Runs steps one after another. A step ends by calling NextProcess (the next step runs, or after
/// the last one the finish callback gets true) or FailProcess (the finish callback gets false and
/// the sequence stops).
/// </summary>
public class SequenceProcessor
{
	private List<Callback> processList = new List<Callback>();
	private Callback<bool> onFinish;
	private int index;

	public void Add(Callback process)
	{
		processList.Add(process);
	}

	public void Clear()
	{
		processList.Clear();
	}

	public void Start(Callback<bool> onFinish)
	{
		this.onFinish = onFinish;
		index = -1;
		NextProcess();
	}

	public void NextProcess()
	{
		++index;
		if (index < processList.Count)
		{
			processList[index]();
		}
		else
		{
			Finish(true);
		}
	}

	public void FailProcess()
	{
		Finish(false);
	}

	// The callback is taken first, so a step that ends twice finishes the sequence only once.
	private void Finish(bool success)
	{
		Callback<bool> callback = onFinish;
		onFinish = null;
		if (callback != null)
		{
			callback(success);
		}
	}
}

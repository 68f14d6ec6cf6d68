/*
 * Checks that Settings.Value leaves its sync object free when another thread is waiting on it.
 * This thread, already holding that lock, creates the value after it has been cleared.
 */
using System.Reflection;
using System.Threading;
using xfODBCSpecialization.Properties;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void ValueReleasesTheLockWhenAnotherThreadCreatedIt()
	{
		typeof(Settings).GetField("m_Value", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		object sync = typeof(Settings).GetField("m_SyncObject", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Thread waiter = new Thread(() => Assert.NotNull(Settings.Value));
		lock (sync)
		{
			waiter.Start();
			// Spins until the waiter is blocked, so the value is created here first.
			while (waiter.ThreadState != ThreadState.WaitSleepJoin)
			{
				Thread.Sleep(1);
			}
			Assert.NotNull(Settings.Value);
		}
		waiter.Join();
		Assert.True(Monitor.TryEnter(sync, 1000));
		Monitor.Exit(sync);
	}
}

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MivoTix.TranslationClasses;
using MivoTix.UsbHid;
using Tests.TranslationClasses;
using Xunit;

namespace Tests.UsbHid
{
	[Collection("STANDIN_DIR")]
	public class SharedMemoryTests
	{
		/// <summary>
		/// Marshaled size of the record, used both as the mapping size and as its DataSize.
		/// </summary>
		static readonly int Size = Marshal.SizeOf(typeof(SharedMemory.SharedMemoryData));

		[Fact]
		public void PutThroughOneInstancePeekThroughAnotherAndReset()
		{
			// one fixed name: the stand-in's mappings outlive the processes
			SharedMemory writer = new SharedMemory(), reader = new SharedMemory();
			Assert.True(writer.Open("MivoTixSharedMemoryTest", Size));
			Assert.True(reader.Open("MivoTixSharedMemoryTest", Size));

			SharedMemory.SharedMemoryData data = new SharedMemory.SharedMemoryData();
			data.DataSize = Size;
			data.DeviceName = "aquaero";
			data.XmlOutputData = "<aquaero />";
			// 11 is the length of "<aquaero />".
			data.XmlDataLenght = 11;
			writer.Put(data);
			Assert.True(reader.DataExists);
			SharedMemory.SharedMemoryData got = new SharedMemory.SharedMemoryData();
			reader.Peek(ref got);
			Assert.Equal("aquaero", got.DeviceName);
			Assert.Equal("<aquaero />", got.XmlOutputData);
			Assert.Equal(11, got.XmlDataLenght);

			reader.ResetMemory();
			// The reset made through the reader is seen by the writer.
			Assert.False(writer.DataExists);
			writer.Close();
			reader.Close();
		}

		[Fact]
		public void AClosedInstanceLeftToTheFinalizerKeepsTheNextOnesView()
		{
			// The first instance is made and closed in a non-inlined method so no local keeps it
			// reachable; up to ten collections then let its finalizer run before the next instance
			// is used.
			WeakReference closed = OpenAndClose();
			SharedMemory next = new SharedMemory();
			Assert.True(next.Open("MivoTixSharedMemoryTest", Size));
			for (int i = 0; i < 10 && closed.IsAlive; i++)
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			next.ResetMemory();
			Assert.False(next.DataExists);
			next.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static WeakReference OpenAndClose()
		{
			SharedMemory first = new SharedMemory();
			Assert.True(first.Open("MivoTixSharedMemoryTest", Size));
			first.Close();
			return new WeakReference(first);
		}

		[Fact]
		public void GetSharedMemoryDataOfAnAquaeroReadFromItsDevice()
		{
			using (StandinRig r = new StandinRig())
			{
				// The input is a 00 report ID followed by the sample bytes as hex, with
				// BitConverter's dashes removed.
				r.Device("0c70_f0b0", "input", "00" + BitConverter.ToString(AquaeroTests.Sample()).Replace("-", ""));
				r.Hid.PIDArray.Add(HidControl.ACPID.aquaero_Rev4);
				Assert.True(r.Hid.HidInit());
				bool ok = false;
				aquaero_Rev4 aquaero = new aquaero_Rev4();
				// The text read, which lacks the report ID byte, is what the aquaero parses.
				Assert.True(aquaero.CreateStructureFromString(r.Hid.HidDirectReadFromDevice(0, ref ok)));

				SharedMemory.SharedMemoryData data = new SharedMemory().GetSharedMemoryData(aquaero);
				Assert.Equal(Size, data.DataSize);
				Assert.Equal("aquaero", data.DeviceName);
				Assert.Equal(290, data.UsbInputReportLengt);
				Assert.Equal(data.XmlOutputData.Length, data.XmlDataLenght);
				Assert.Contains("<Fan2Rpm>2000</Fan2Rpm>", data.XmlOutputData);
			}
		}
	}
}

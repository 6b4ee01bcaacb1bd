/*
 * Checks the wire layer in two steps. First, a SerialStream round trip: every value is written
 * with the flag true, then read back with false from a second stream over the same bytes. Second,
 * a loopback exchange: a real TcpClient sends a frame to a local listener, which echoes it, so the
 * frame returns through ReceiveMessageQueue and MessageProcessor as a login event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GarviTor;
using GarviTor.Net;
using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 8)]

namespace GarviTor.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void SerialStreamReadsBackEveryWidthAndString()
        {
            SerialStream w = new SerialStream(4096);
            short s = -2; ushort us = 0xBEEF; int i = -70000; uint ui = 0xDEADBEEF;
            long l = -5000000000L; ulong ul = ulong.MaxValue; float f = 1.5f;
            string text = new string('x', 200) + "名字"; string empty = null;
            byte[] bytes = { 1, 2, 3 };
            w.value_serial(ref s, true); w.value_serial(ref us, true);
            w.value_serial(ref i, true); w.value_serial(ref ui, true);
            // Fixed widths are 2 bytes for each 16-bit value and 4 for each 32-bit one, so the
            // four values end at 12.
            Assert.Equal(2 + 2 + 4 + 4, w.Position);
            w.value_serial(ref l, true); w.value_serial(ref ul, true);
            Assert.Equal(12 + 8 + 8, w.Position);
            w.value_serial(ref f, true); w.value_serial(ref text, true);
            // 206 UTF-8 bytes need a two-byte count
            Assert.Equal(28 + 4 + 2 + 206, w.Position);
            w.value_serial(ref empty, true); w.value_serial(ref bytes, true);

            // The reader covers only the written length, not the whole 4096-byte buffer.
            SerialStream r = new SerialStream(w.Buffer, 0, (int)w.Position);
            short s2 = 0; ushort us2 = 0; int i2 = 0; uint ui2 = 0; long l2 = 0; ulong ul2 = 0; float f2 = 0;
            string text2 = null, empty2 = null; byte[] bytes2 = null;
            r.value_serial(ref s2, false); r.value_serial(ref us2, false);
            r.value_serial(ref i2, false); r.value_serial(ref ui2, false);
            r.value_serial(ref l2, false); r.value_serial(ref ul2, false);
            r.value_serial(ref f2, false); r.value_serial(ref text2, false);
            r.value_serial(ref empty2, false); r.value_serial(ref bytes2, false);
            // A null string comes back as an empty one, so the expected value beside empty2 is "".
            Assert.Equal(new object[] { s, us, i, ui, l, ul, f, text, "", bytes },
                         new object[] { s2, us2, i2, ui2, l2, ul2, f2, text2, empty2, bytes2 });
        }

        [Fact]
        public void FramesGoOutAndComeBackAsEvents()
        {
            // Port 0 lets the system choose a free port, which LocalEndpoint reports for Connect.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Net.TcpClient client = new Net.TcpClient();
            client.Init();
            ReceiveMessageQueue queue = new ReceiveMessageQueue(client);
            MessageProcessor processor = new MessageProcessor();
            processor.Initialize();
            string loginMessage = null;
            processor.EvnOnLoginError += delegate(string message) { loginMessage = message; };
            try
            {
                client.Connect("127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port);
                Socket peer = listener.AcceptSocket();
                Assert.True(SpinWait.SpinUntil(client.IsConnect, 5000));

                Assert.True(client.SendPacket(new NetPacket_IntIntString((ushort)NetPacketDef.VerifyVersion)
                    { nFirst = 112, nSecond = 112 }));
                byte[] frame = new byte[13];
                int got = 0;
                // Receive may return fewer bytes than asked, so it loops until all 13 have
                // arrived.
                while (got < frame.Length)
                    got += peer.Receive(frame, got, frame.Length - got, SocketFlags.None);
                Assert.Equal("06-00-0D-00-70-00-00-00-70-00-00-00-00", BitConverter.ToString(frame));

                // Echoing the same bytes makes the client receive them as a message from the
                // server.
                peer.Send(frame);
                Assert.True(SpinWait.SpinUntil(() => queue.GetReceivePacketCount() > 0, 5000));
                Assert.Equal(1, queue.ProcessData());
                Assert.Equal("Server_Ver_OK", loginMessage);
                peer.Close();
            }
            finally
            {
                // The event is static and outlives the test, so the handler is removed; otherwise
                // later tests' messages would still reach this processor.
                ReceiveMessageQueue.EvnOnReceiveMessageFromServer -= processor.OnReceiveMessage;
                client.Disconnect();
                listener.Stop();
            }
        }
    }
}

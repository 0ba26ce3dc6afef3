/*
 * Wraps a FluentFTP client and moves files in 512-byte blocks, so a caller can drive a transfer
 * step by step and show progress from BytesTotal and FileSize. Connect must come first, because
 * every other operation uses the client and fails while it is null. OpenUpload or OpenDownload
 * starts a transfer, and DoUpload or DoDownload is then called until it returns 0. At that point
 * the streams are closed and the server's reply is checked. Disconnect closes any open streams
 * before releasing the client.
 */
using System;
using System.Collections;
using System.IO;
using FluentFTP;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// FTP client of the room controller (passive mode); uploads and downloads move one block per call.
    /// </summary>
    public class DriverFTP
    {
        #region "Definitions"

        private const int BLOCK_SIZE = 512;

        /// <summary>
        /// The two stream fields serve both uploads and downloads, so only one transfer can be open
        /// at a time.
        /// </summary>
        private FtpClient client;
        private Stream local_stream;
        private Stream remote_stream;
        private long bytes_total;
        private long file_size;
        #endregion

        public DriverFTP()
        {
            client = null;
            local_stream = null;
            remote_stream = null;
            bytes_total = 0;
            file_size = 0;
        }

        #region Propreties ("IsConnected", "BytesTotal", "FileSize")

        public bool IsConnected
        {
            get
            {
                if (client != null && client.IsConnected) return true;
                else return false;
            }
        }

        public long BytesTotal
        {
            get { return bytes_total; }
        }

        public long FileSize
        {
            get { return file_size; }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Login; does nothing when already connected.
        /// </summary>
        public void Connect(string server, string user, string pass)
        {
            // A new client is created only when none is connected, so a second call with other
            // credentials keeps the first session.
            if (IsConnected) return;
            Console.WriteLine("-->  debut Connect...");
            client = new FtpClient(server, user, pass);
            client.Connect();
        }

        public void Disconnect()
        {
            Console.WriteLine("-->  debut Disconnect...");
            // The streams are closed without reading a reply, so an unfinished transfer is
            // dropped.
            CloseStreams();
            if (client != null)
            {
                if (client.IsConnected) client.Disconnect();
                client.Dispose();
                client = null;
            }
        }

        public void ChangeDir(string path)
        {
            client.SetWorkingDirectory(path);
        }

        /// <summary>
        /// Names of the files of the current directory.
        /// </summary>
        public ArrayList List()
        {
            return new ArrayList(client.GetNameListing());
        }

        public void RemoveFile(string fileName)
        {
            client.DeleteFile(fileName);
        }

        public void OpenUpload(string localPath, string remoteName)
        {
            // The local file is opened first. If the remote stream cannot be opened, the local
            // file is closed again and the exception is passed on.
            local_stream = File.OpenRead(localPath);
            file_size = local_stream.Length;
            bytes_total = 0;
            try { remote_stream = client.OpenWrite(remoteName); }
            catch { CloseStreams(); throw; }
        }

        /// <summary>
        /// Sends the next block; returns its size, 0 once the file is sent and closed.
        /// </summary>
        public int DoUpload()
        {
            return MoveBlock(local_stream, remote_stream);
        }

        public void OpenDownload(string remoteName, string localPath)
        {
            // The size is requested from the server before the stream is opened. If the local file
            // cannot be created, the remote stream is closed and the error is rethrown.
            file_size = client.GetFileSize(remoteName);
            remote_stream = client.OpenRead(remoteName);
            bytes_total = 0;
            try { local_stream = File.Create(localPath); }
            catch { CloseStreams(); throw; }
        }

        /// <summary>
        /// Receives the next block; returns its size, 0 once the file is received and closed.
        /// </summary>
        public int DoDownload()
        {
            return MoveBlock(remote_stream, local_stream);
        }

        private int MoveBlock(Stream source, Stream destination)
        {
            byte[] buffer = new byte[BLOCK_SIZE];
            // Read may return fewer than 512 bytes, and only 0 ends the transfer. For example, a
            // 1300-byte file can take 512, 512 and 276 bytes, then 0.
            int bytes = source.Read(buffer, 0, BLOCK_SIZE);
            if (bytes > 0)
            {
                destination.Write(buffer, 0, bytes);
                bytes_total += bytes;
            }
            else
            {
                EndTransfer();
            }
            return bytes;
        }

        /// <summary>
        /// Closes both streams and reads the server's reply to the transfer.
        /// </summary>
        private void EndTransfer()
        {
            CloseStreams();
            // The reply is read only after both streams are closed. An unsuccessful reply throws,
            // and by then the streams are already released.
            FtpReply reply = client.GetReply();
            if (!reply.Success) throw new Exception("FTP transfer failed: " + reply.Message);
        }

        private void CloseStreams()
        {
            if (local_stream != null)
            {
                local_stream.Close();
                local_stream = null;
            }
            if (remote_stream != null)
            {
                remote_stream.Close();
                remote_stream = null;
            }
        }

        #endregion
    }
}

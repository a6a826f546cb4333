/*
 * Records microphone audio through Unity's Microphone API and stores it as WAV bytes, optionally
 * passed through CompressUtil, then loads such data back as an AudioClip. startRecord must run
 * before stopRecord: startRecord sets clip and recordStarted, and stopRecord reads how many
 * samples were captured, copies them into recordData, writes them to defaultSavePath when
 * saveDataToFile is set, then clears clip. needCompress is read by both the save and load paths,
 * so data must be loaded with the same setting it was saved with. A second pair of methods stores
 * raw float samples as 4-byte values through CompressUtil. Instance exposes one shared recorder.
 */
using UnityEngine;


using System.IO;

namespace LuaFramework
{
    public class AudioRecorder
    {
        /// <summary>
        /// Result codes returned by startRecord and stopRecord, where 0 means success.
        /// </summary>
        public static int ERR_RECORD_SUCCESS = 0;
        public static int ERR_RECORD_NOT_START = 1;
        public static int ERR_RECORD_TOO_SHORT = 2;
        public static int ERR_RECORD_NON_DEVICE = 3;

        /// <summary>
        /// Clip length passed to Microphone.Start, so one capture holds at most lengthSec *
        /// frequency samples per channel, for example 25 * 8000 = 200000.
        /// </summary>
        public static int lengthSec = 25;
        public static int frequency = 8000;

        private const float scaleToMaxSample = 1.5f;

        /// <summary>
        /// In seconds; stopRecord rejects shorter captures with ERR_RECORD_TOO_SHORT.
        /// </summary>
        public float shortRecordTime = 0.3f;

        /// <summary>
        /// Set only by a successful stopRecord, so a too-short recording leaves the previous value
        /// in place.
        /// </summary>
        public float curAudioLength = 0.0f;

        public string defaultSavePath
        {
            get
            {
                return Util.SavedPath + "/rec.data";
            }
        }

        

        /// <summary>
        /// Set by startRecord and set to null at the end of a successful stopRecord, so getClip
        /// returns null after that.
        /// </summary>
        private AudioClip clip;
        /// <summary>
        /// Interleaved samples from the last successful stopRecord; startRecord resets it to null.
        /// </summary>
        private float[] recordData;
        private bool recordStarted = false;

        /// <summary>
        /// Set to true by the constructor.
        /// </summary>
        public bool saveDataToFile { get; set; }

        public bool needCompress = false;

        public AudioRecorder()
        {
            saveDataToFile = true;
        }

        

        public int startRecord()
        {
            if (!checkRecorder())
            {
                return ERR_RECORD_NON_DEVICE;
            }

            // A null device name means the default microphone; a capture already running on it is
            // ended so the new Start begins fresh.
            if (Microphone.IsRecording(null))
            {
                Microphone.End(null);
            }

            if (recordData != null)
            {
                Debug.Log("reset record data");
                recordData = null;
            }

            // Loop is false, so the capture stops by itself once lengthSec seconds are filled.
            clip = Microphone.Start(null, false, lengthSec, frequency);
            recordStarted = true;

            return ERR_RECORD_SUCCESS;
        }

        public int stopRecord()
        {
            if (!recordStarted)
            {
                return ERR_RECORD_NOT_START;
            }
            recordStarted = false;

            // Read the position before Microphone.End stops the device; a capture that reached
            // lengthSec has stopped by itself with the whole clip filled. pos counts samples, so
            // 2400 samples at 8000 Hz is 0.3 s.
            int pos = Microphone.IsRecording(null) ? Microphone.GetPosition(null) : clip.samples;
            float recordTime = (float)pos / frequency;

            Microphone.End(null);

            if (recordTime < shortRecordTime)
            {
                return ERR_RECORD_TOO_SHORT;
            }

            curAudioLength = recordTime;

            // Samples are interleaved per channel, so pos frames of a two-channel clip need pos *
            // 2 floats, filled from offset 0.
            recordData = new float[pos * clip.channels];
            clip.GetData(recordData, 0);

            if (saveDataToFile)
            {
                // pos is passed to WavUtility.FromAudioClip as the data length, and this runs
                // before clip is cleared below because saveClipData reads clip.
                saveClipData(defaultSavePath,pos);
            }

            clip = null;

            return ERR_RECORD_SUCCESS;

            
        }








        /// <summary>
        /// 字节压缩方式保存Sample数据
        /// </summary>
        public void saveRecordData(string path, float[] data)
        {
            // Each float is written as 4 bytes by CompressUtil.writeFloat, so 1000 samples make a
            // 4000-byte buffer before compression.
            byte[] writeBuffer = new byte[data.Length * 4];

            int index = 0;

            for (int i = 0; i < data.Length; i++)
            {
                CompressUtil.writeFloat(writeBuffer, index, data[i]);
                index += 4;
            }

            Stream srcStream = new MemoryStream(writeBuffer);

            Stream destStream = new FileStream(path, FileMode.Create);

            CompressUtil.compress(srcStream, destStream);

            destStream.Close();
            srcStream.Close();
        }

        /// <summary>
        /// Reverses saveRecordData by decompressing the file and turning every 4 bytes back into
        /// one float; integer division drops any trailing bytes short of a full 4.
        /// </summary>
        public float[] loadRecordData(string path)
        {
            Stream srcStream = new FileStream(path, FileMode.Open);
            Stream destStream = new MemoryStream();

            CompressUtil.decompress(srcStream, destStream);

            float[] recordData = new float[destStream.Length / 4];

            byte[] tempReadBuffer = new byte[4];

            for (int i = 0; i < recordData.Length; i++)
            {
                tempReadBuffer[0] = (byte)destStream.ReadByte();
                tempReadBuffer[1] = (byte)destStream.ReadByte();
                tempReadBuffer[2] = (byte)destStream.ReadByte();
                tempReadBuffer[3] = (byte)destStream.ReadByte();

                recordData[i] = CompressUtil.readFloat(tempReadBuffer, 0);
            }

            srcStream.Close();
            destStream.Close();

            return recordData;
        }

        /// <summary>
        /// Same decoding as loadRecordData, with the compressed bytes taken from memory instead of
        /// a file.
        /// </summary>
        public float[] loadRecordDataFromMem(byte[] data)
        {

            Stream srcStream = new MemoryStream(data);
            Stream destStream = new MemoryStream();

            CompressUtil.decompress(srcStream, destStream);

            float[] recordData = new float[destStream.Length / 4];

            byte[] tempReadBuffer = new byte[4];

            for (int i = 0; i < recordData.Length; i++)
            {
                tempReadBuffer[0] = (byte)destStream.ReadByte();
                tempReadBuffer[1] = (byte)destStream.ReadByte();
                tempReadBuffer[2] = (byte)destStream.ReadByte();
                tempReadBuffer[3] = (byte)destStream.ReadByte();

                recordData[i] = CompressUtil.readFloat(tempReadBuffer, 0);
            }

            srcStream.Close();
            destStream.Close();


            return recordData;
        }





        /// <summary>
        /// wav格式的二进制数据保存
        /// </summary>
        public void saveClipData(string path,int dataLens=0) {
            
            // Reads the clip field, so this must be called while a clip is still held.
            byte[] wavcontentsBuffer = WavUtility.FromAudioClip(clip,dataLens);

            

            // The old file is removed first because FileMode.OpenOrCreate below does not truncate,
            // and a longer earlier file would otherwise keep its trailing bytes.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            

            if (needCompress)
            {
                Stream srcStream = new MemoryStream(wavcontentsBuffer);
                Stream destStream = new FileStream(path, FileMode.OpenOrCreate);

                CompressUtil.compress(srcStream, destStream);

                destStream.Close();
                srcStream.Close();


            }
            else
            {
                File.WriteAllBytes(path, wavcontentsBuffer);
            }

        }

        /// <summary>
        /// Decompresses only when needCompress is set, as saveClipData compresses only then.
        /// </summary>
        public AudioClip LoadAudioClip(string path) {

            if (!needCompress)
            {
                return WavUtility.ToAudioClip(File.ReadAllBytes(path), 0, "wav");
            }

            Stream srcStream = new FileStream(path, FileMode.Open);
            Stream desStream = new MemoryStream();

            CompressUtil.decompress(srcStream,desStream);

            // Rewinds after decompression so Read copies from the start of the decompressed data.
            desStream.Position = 0;

            byte[] buffer = new byte[desStream.Length];

            desStream.Read(buffer,0,buffer.Length);

            srcStream.Close();
            desStream.Close();

            return WavUtility.ToAudioClip(buffer, 0, "wav");
        }


        public AudioClip LoadAudioClipFromMem(byte[] data) {

            byte[] buffer = data;
            // Decompresses only when needCompress is set, matching how saveClipData wrote the
            // data.
            if (needCompress)
            {
                Stream srcStream = new MemoryStream(data);
                Stream desStream = new MemoryStream();

                CompressUtil.decompress(srcStream, desStream);

                desStream.Position = 0;

                buffer = new byte[desStream.Length];
                desStream.Read(buffer,0,buffer.Length);

                srcStream.Close();
                desStream.Close();
            }

            return WavUtility.ToAudioClip(buffer,0,"wav");
        }



        /// <summary>
        /// 当前录音得到sample数据
        /// </summary>
        /// <returns></returns>
        public float[] getCurrentRecordData() {
            return recordData;
        }

        /// <summary>
        /// 获得录音内容
        /// </summary>
        /// <returns></returns>
        public AudioClip getClip() {
            return clip;
        }

        

        /// <summary>
        /// Finds the largest positive sample and scales every sample so that this peak becomes
        /// scaleToMaxSample; a peak of 0.5 gives scale 3. Data whose peak is 0.01 or below is left
        /// as it is.
        /// </summary>
        private void scaleVolumeInSample() {
            var data = recordData;
            if (data == null)
            {
                return;
            }
            //找到最大波峰
            float max = float.MinValue;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] > max)
                {
                    max = data[i];
                }
            }

            if (max > 0.01f)
            {
                float scale = scaleToMaxSample/max;

                for (int i = 0; i < data.Length; i++)
                {
                    data[i] *= scale;
                }
            }
        }



        #region Utility

        /// <summary>
        /// True when Unity reports at least one microphone device.
        /// </summary>
        private bool checkRecorder()
        {
            string[] devices = Microphone.devices;
            if (devices.Length == 0)
            {
                return false;
            }

            return true;
        }

        #endregion



        private static AudioRecorder _instance;
        /// <summary>
        /// Creates the recorder on first access and returns the same object afterwards.
        /// </summary>
        public static AudioRecorder Instance
        {
            get { 
                if (_instance == null)
                { 
                    _instance = new AudioRecorder();
                }
                return _instance; 
            }
        }
    }
}

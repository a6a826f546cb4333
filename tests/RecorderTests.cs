/*
 * Tests of the AudioRecorder singleton fed by a deterministic signal. Host.heard supplies the
 * microphone samples, and each Host.Frame(0.1f) advances recording by a tenth of a second, which
 * at these rates is 800 samples. The tests check the result codes, the length cap, the WAV file
 * written to the data path, and round trips through the loaders with and without compression.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaFramework;
using UnityEngine;
using Xunit;

public class RecorderTests
{
    /// <summary>
    /// One shared instance, so settings such as needCompress carry over between tests and must be
    /// restored.
    /// </summary>
    static readonly AudioRecorder recorder = AudioRecorder.Instance;

    static readonly string path = Path.Combine(Scene.DataPath, "rec.data");

    /// <summary>
    /// A deterministic function of the sample index, so recorded data can be compared sample by
    /// sample; the 0.8 amplitude keeps values inside [-1, 1].
    /// </summary>
    static float Signal(int sample)
    {
        return (float)Math.Sin(sample * 0.01) * 0.8f;
    }

    /// <summary>
    /// The signal is installed before startRecord, so every frame from the first is recorded. The
    /// return value is stopRecord's result code.
    /// </summary>
    static int Record(int frames)
    {
        Host.heard = Signal;
        recorder.startRecord();
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(0.1f);
        }
        return recorder.stopRecord();
    }

    static float[] Samples(AudioClip clip)
    {
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        return samples;
    }

    /// <summary>
    /// The length must match exactly, and each value must be within the given tolerance of
    /// Signal(i); a tolerance of 0 demands exact floats.
    /// </summary>
    static void AssertSignal(int count, float[] samples, float precision)
    {
        Assert.Equal(count, samples.Length);
        Assert.All(Enumerable.Range(0, count), i => Assert.Equal(Signal(i), samples[i], precision));
    }

    [Fact]
    public void RecordingKeepsItsSamplesAndSavesThemAsWav()
    {
        Host.noMicrophone = true;
        Assert.Equal(AudioRecorder.ERR_RECORD_NON_DEVICE, recorder.startRecord());
        Host.noMicrophone = false;
        Assert.Equal(AudioRecorder.ERR_RECORD_NOT_START, recorder.stopRecord());
        float length = recorder.curAudioLength;
        Assert.Equal(AudioRecorder.ERR_RECORD_TOO_SHORT, Record(2));
        // A recording that is too short leaves the previous length untouched.
        Assert.Equal(length, recorder.curAudioLength);

        Assert.Equal(AudioRecorder.ERR_RECORD_SUCCESS, Record(5));

        // Five frames of 0.1 s give 0.5 s and 4000 samples, i.e. 8000 samples per second.
        Assert.Equal(0.5f, recorder.curAudioLength);
        Assert.Null(recorder.getClip());
        AssertSignal(4000, recorder.getCurrentRecordData(), 0f);
        byte[] wav = File.ReadAllBytes(path);
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        // A 44-byte header plus two bytes per 16-bit sample: 44 + 8000 = 8044.
        Assert.Equal(44 + 4000 * 2, wav.Length);

        Assert.Equal(AudioRecorder.ERR_RECORD_SUCCESS, Record(4));
        // The shorter recording overwrites the file: 44 + 6400 = 6444 bytes.
        Assert.Equal(44 + 3200 * 2, File.ReadAllBytes(path).Length);

        Assert.Equal(AudioRecorder.ERR_RECORD_SUCCESS, Record(260));
        // 260 frames ask for 26 s, but the length stops at 25 s, which is 200000 samples at 8000
        // per second.
        Assert.Equal(25f, recorder.curAudioLength);
        Assert.Equal(200000, recorder.getCurrentRecordData().Length);
    }

    [Fact]
    public void RecordingLoadsBackWithAndWithoutCompression()
    {
        try
        {
            foreach (bool compress in new[] { false, true })
            {
                recorder.needCompress = compress;
                Record(5);
                // The tolerance is one 16-bit step, since the loaded samples went through 16-bit
                // storage.
                AssertSignal(4000, Samples(recorder.LoadAudioClip(path)), 1f / short.MaxValue);
                AssertSignal(4000, Samples(recorder.LoadAudioClipFromMem(File.ReadAllBytes(path))), 1f / short.MaxValue);
            }
        }
        finally
        {
            recorder.needCompress = false;
        }

        string dataPath = Path.Combine(Scene.DataPath, "samples.data");
        string freshPath = Path.Combine(Scene.DataPath, "fresh.data");
        File.Delete(freshPath);
        recorder.saveRecordData(freshPath, recorder.getCurrentRecordData());
        recorder.saveRecordData(dataPath, Enumerable.Range(0, 8000).Select(Signal).ToArray());
        recorder.saveRecordData(dataPath, recorder.getCurrentRecordData());
        // Writing 8000 samples and then 4000 to one path gives the same bytes as a fresh
        // 4000-sample file, so saving replaces the older, longer content.
        Assert.Equal(File.ReadAllBytes(freshPath), File.ReadAllBytes(dataPath));
        AssertSignal(4000, recorder.loadRecordData(dataPath), 0f);
        AssertSignal(4000, recorder.loadRecordDataFromMem(File.ReadAllBytes(dataPath)), 0f);
    }

    [Fact]
    public void LooperCallsItsDelegateEachFrameUntilStopped()
    {
        LooperHandler looper = new GameObject("looper").AddComponent<LooperHandler>();
        List<float> seen = new List<float>();
        LooperDelegate d = deltaTime => seen.Add(deltaTime);

        looper.doStart(d);
        Host.Frame(0.1f);
        looper.doStart(d);
        Host.Frame(0.2f);
        looper.doStart(deltaTime => seen.Add(-deltaTime));
        Host.Frame(0.3f);
        looper.doStop();
        Host.Frame(0.4f);

        // A second doStart with the same delegate does not add it twice, so 0.2 appears once. A
        // new delegate replaces the old one, so 0.3 appears only negated, and nothing runs after
        // doStop.
        Assert.Equal(new[] { 0.1f, 0.2f, -0.3f }, seen);
    }
}

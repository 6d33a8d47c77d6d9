// Stand-in for the real-time multiplayer transport (not rebuilt): each message is a byte buffer, its type first, and
// two ends paired in memory hand each other what they send, in order.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GGNetwork
{
	GGNetwork peer;
	Queue<byte[]> received = new Queue<byte[]>();
	MemoryStream written;
	BinaryWriter writer;
	byte[] message;
	BinaryReader reader;

	public static void CreatePair(out GGNetwork first, out GGNetwork second)
	{
		first = new GGNetwork();
		second = new GGNetwork();
		first.peer = second;
		second.peer = first;
	}

	public void BeginWrite(byte type)
	{
		written = new MemoryStream();
		writer = new BinaryWriter(written);
		writer.Write(type);
	}

	public void AddInt(int value)
	{
		writer.Write(value);
	}

	public void AddBool(bool value)
	{
		writer.Write(value);
	}

	public void AddFloat(float value)
	{
		writer.Write(value);
	}

	public void AddVector3(Vector3 value)
	{
		writer.Write(value.x);
		writer.Write(value.y);
		writer.Write(value.z);
	}

	public void EndWrite()
	{
		message = written.ToArray();
	}

	public void Send(bool reliable, byte channel)
	{
		peer.received.Enqueue(message);
	}

	// Makes the next received message the one that Get... reads, after its type.
	public bool NextMessage(out byte type)
	{
		type = 0;
		if (received.Count == 0)
			return false;
		reader = new BinaryReader(new MemoryStream(received.Dequeue()));
		type = reader.ReadByte();
		return true;
	}

	public int GetInt()
	{
		return reader.ReadInt32();
	}

	public bool GetBool()
	{
		return reader.ReadBoolean();
	}

	public float GetFloat()
	{
		return reader.ReadSingle();
	}

	public Vector3 GetVector3()
	{
		return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}
}

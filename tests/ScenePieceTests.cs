/*
 * Builds small scenes from single components and checks each one alone: jelly boxes pressed by
 * register points, music ducking, quest kill counts, camera bounds, random ranges, random audio
 * clips, base conversions and two deep cloners. Scene objects are created inside Build. Time is
 * then advanced with Host.Frame or Host.Run before transforms, volumes or screen text are read.
 */
using System;
using System.Collections.Generic;
using OBNONO.Utility;
using UnityEngine;
using Xunit;

public class ScenePieceTests : TestScene
{
	[Fact]
	public void RegisterPointsPressTheJellyBoxesUnderThemByDistanceAndTheySpringBack()
	{
		JellyBoxProperty property = null;
		Material down = new Material();
		GameObject near = null, far = null;
		Build(() =>
		{
			property = new GameObject("jelly").AddComponent<JellyBoxProperty>();
			property.downMaterial = down;
			property.downScale = Vector3.one;
			foreach (float x in new[] { 0f, 3f })
			{
				GameObject box = new GameObject("box" + x);
				box.layer = LayerMask.NameToLayer("Jelly");
				box.transform.position = new Vector3(x, 0, 0);
				box.AddComponent<BoxCollider>();
				box.AddComponent<JellyBox>();
				GameObject mesh = new GameObject("mesh");
				mesh.transform.parent = box.transform;
				mesh.AddComponent<MeshRenderer>();
				if (x == 0) near = box; else far = box;
			}
		});
		// The point at (0,1,0) with radius 3.5 reaches both boxes. The box at x 0 sinks fully to y
		// -1 and takes downMaterial; the box at x 3 sinks only part of the way.
		int point = property.AddRegistPoint();
		property.setRegistPoint(point, new Vector3(0, 1, 0), 3.5f);
		Host.Run(0.5f);
		Assert.Equal(-1f, near.transform.position.y, 2);
		Assert.InRange(far.transform.position.y, -0.9f, -0.1f);
		Assert.Same(down, near.GetComponentInChildren<Renderer>().sharedMaterial);

		// Moving the point far away frees both boxes, which spring back to y 0 and drop
		// downMaterial within 0.3 s.
		property.setRegistPoint(point, new Vector3(50, 1, 0), 0.5f);
		Host.Run(0.3f);
		Assert.Equal(0f, near.transform.position.y, 3);
		Assert.Equal(0f, far.transform.position.y, 3);
		Assert.NotSame(down, near.GetComponentInChildren<Renderer>().sharedMaterial);
	}

	[Fact]
	public void MusicIsDuckedThenRisesBackOverTheSecondPartOfTheDuck()
	{
		AudioSource music = null;
		Build(() =>
		{
			GameObject go = new GameObject("music");
			music = go.AddComponent<AudioSource>();
			music.volume = 0.8f;
			go.AddComponent<MusicDucker>();
		});
		Host.Frame();
		// One frame later the volume is halved from 0.8 to 0.4. It is near 0.6 after 1.5 s and
		// back to 0.8 by about 2.1 s.
		MusicDucker.DuckMusicForTime(4f, 2f);
		Host.Frame();
		Assert.Equal(0.4f, music.volume, 3);
		Host.Run(1.5f);
		Assert.Equal(0.6f, music.volume, 1);
		Host.Run(0.6f);
		Assert.Equal(0.8f, music.volume, 3);
	}

	[Fact]
	public void QuestsCountTheirCharactersKillsUpToTheirGoals()
	{
		QuestManager quests = null;
		Build(() =>
		{
			quests = new GameObject("quests").AddComponent<QuestManager>();
			quests.baltonToKill.goal = 2;
			quests.eleckingToKill.goal = 1;
		});
		// After indices 7, 8 and 3 a goal is still open; a second 7 completes the goal of 2.
		foreach (int index in new[] { 7, 8, 3 }) quests.SendMessage("OnCharDie", index);
		Assert.False(quests.AllQuestClear());
		quests.SendMessage("OnCharDie", 7);
		Assert.True(quests.AllQuestClear());
		Host.Frame();
		Assert.Contains("box: 2/2", Host.Screen());
		Assert.Contains("box: 0/-1", Host.Screen());
	}

	[Fact]
	public void CameraBoundClampsToItsRectangle()
	{
		CameraBound bound = new GameObject("bound").AddComponent<CameraBound>();
		bound.bound = new Vector4(-5, 10, 5, -10);
		// The Vector4 keeps x between -5 and 5 and z between -10 and 10, and y passes through
		// unchanged, so (-9,2,30) becomes (-5,2,10).
		Assert.Equal(new Vector3(-5, 2, 10), bound.GetNewPosInBound(new Vector3(-9, 2, 30)));
		Assert.Equal(new Vector3(5, 0, -10), bound.GetNewPosInBound(new Vector3(9, 0, -30)));
		Assert.Equal(new Vector3(1, 0, 1), bound.GetNewPosInBound(new Vector3(1, 0, 1)));
	}

	[Fact]
	public void RandomRangesStayInsideTheirBounds()
	{
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 200; i++)
		{
			int n = AbUtilRand.RandRange(2, 4);
			Assert.InRange(n, 2, 4);
			seen.Add(n);
			Assert.InRange(AbUtilRand.RandRange(1.5f, 2.5f), 1.5f, 2.5f);
			Assert.NotEqual(3, AbUtilRand.RandRangeAndAvoid(2, 4, 3));
		}
		// In 200 draws the integer range produces all three of 2, 3 and 4, so both ends are
		// included.
		Assert.Equal(3, seen.Count);
		Assert.Equal(0f, AbUtilRand.RandRange(0f, 0f));
		int[] seq = AbUtilRand.RandRangeSeq(5, 7, 10);
		Assert.Equal(new[] { 5, 6, 7 }, new SortedSet<int>(seq));
	}

	[Fact]
	public void ARandomClipIsAlwaysPickedAndItsPlayedPercentageRunsWithTheClip()
	{
		AudioSource[] sources = new AudioSource[60];
		Build(() =>
		{
			for (int i = 0; i < sources.Length; i++)
			{
				GameObject go = new GameObject("voice");
				sources[i] = go.AddComponent<AudioSource>();
				go.AddComponent<AudioClipRandom>().list_clip = new[] { new AudioClip { length = 2f }, new AudioClip { length = 2f } };
			}
		});
		// Each of the 60 sources must be playing, and no exception may be raised while they are
		// built.
		Assert.Empty(Host.Exceptions);
		Assert.All(sources, s => Assert.True(s.isPlaying));
		Host.Run(0.5f);
		// After 0.5 s of a 2 s clip the played percentage is 0.5 / 2 = 25.
		Assert.Equal(25f, AudioUtil.GetAudioPlayedPercentage(sources[0]), 1);
	}

	[Fact]
	public void BaseConversionsRoundTrip()
	{
		Assert.Equal("ff", BaseConverter.Convert(255, 16));
		Assert.Equal("101", BaseConverter.Convert(5, 2));
		Assert.Equal(string.Empty, BaseConverter.Convert(5, 1));
		// 26 is 1 * 26 + 0, written "BA", so A stands for the digit 0.
		Assert.Equal("BA", BaseConverter.ToBase26(26));
		foreach (long n in new long[] { 1, 25, 26, 12345678 })
		{
			Assert.Equal(n, BaseConverter.FromBase26(BaseConverter.ToBase26(n)));
			Assert.Equal(n, BaseConverter.Decode(BaseConverter.ToBase36(n)));
		}
		Assert.Equal(35, BaseConverter.Decode("Z"));
		// A negative input throws rather than returning a string.
		Assert.Throws<ArgumentOutOfRangeException>(() => BaseConverter.ToBase36(-1));
	}

	public enum Kind { Small, Large }
	public class Sample
	{
		public string name;
		public int count;
		public long big;
		public float weight;
		public Kind kind;
		public DateTime when;
		public int[] numbers;
		public List<string> tags;
		public Dictionary<string, int> scores;
		public Sample inner;
	}

	[Fact]
	public void ClonersCopyDeeply()
	{
		Sample source = new Sample
		{
			name = "a", count = 2, big = 1L << 40, weight = 1.5f, kind = Kind.Large, when = new DateTime(2020, 1, 2),
			numbers = new[] { 1, 2 }, tags = new List<string> { "x" }, scores = new Dictionary<string, int> { { "k", 7 } },
			inner = new Sample { name = "b" },
		};
		// Both cloners must copy lists and nested objects into new instances rather than share
		// them.
		foreach (Sample copy in new[] { ObjectCloner.Clone<Sample>(source), ObjectCopier.Clone(source) })
		{
			Assert.Equal("a", copy.name);
			Assert.Equal(1L << 40, copy.big);
			Assert.Equal(Kind.Large, copy.kind);
			Assert.Equal(new DateTime(2020, 1, 2), copy.when);
			Assert.Equal(new[] { 1, 2 }, copy.numbers);
			Assert.Equal(7, copy.scores["k"]);
			Assert.Equal("b", copy.inner.name);
			Assert.NotSame(source.tags, copy.tags);
			Assert.NotSame(source.inner, copy.inner);
		}
		Assert.Equal(new Vector3(1, 2, 3), ObjectCloner.Clone<Vector3>(new Vector3(1, 2, 3)));
		// Clone<int> of the string "42" returns the integer 42.
		Assert.Equal(42, ObjectCloner.Clone<int>("42"));
	}
}

/*
 * Pairs a Shark with a Settings object, whose defaults are velocity 3 and angular 6, and stores
 * both.
 */
using UnityEngine;

namespace Survival.Ai.Shark {
	public class SharkController
	{
		readonly Shark _body;
		readonly Settings _settings;

		public SharkController(Shark body, Settings settings)
		{
			_body = body;
			_settings = settings;
		}
		
		public class Settings
		{
			public float Velocity = 3;
			public float Angular = 6;
		}
	}
}

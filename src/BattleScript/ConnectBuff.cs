using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BattleScript
{
	// A unit's connect (resonance) skill: awake while partner units that match its condition stand
	// in the same team; enumerating gives those partners.
	public class ConnectBuff : BaseBuff, IEnumerable<CharacterUnit>
	{
		public class Info
		{
		}

		readonly CharacterUnit _owner;
		readonly ConnectSkill data;
		readonly List<CharacterUnit> partners = new List<CharacterUnit>();
		readonly Info info = new Info();
		string label;

		public ConnectBuff(CharacterUnit owner, ConnectSkill data)
		{
			_owner = owner;
			this.data = data;
			_param = new Param(data != null ? data.secondScript : null);
			foreach (DetailScript ds in _param)
			{
				ds.ConnectSetup(info);
			}
		}

		public CharacterUnit owner { get { return _owner; } }

		public bool IsWakeUp { get { return partners.Count != 0; } }

		public string getLabel
		{
			get
			{
				if (label == null)
					label = data == null || data.id == 0 ? string.Empty : SingleObject<ExternalData>.instance.GetConnectSkillEffectString(data.id);
				return label;
			}
		}

		// Finds the partners among the team (the owner is never its own partner).
		public void Setup(IEnumerable<CharacterUnit> team)
		{
			partners.Clear();
			if (data == null || data.id == 0 || _owner == null)
				return;
			List<CharacterUnit> members = team.Where(u => u && u.unitInfo != null).ToList();
			Unit[] matched = SingleObject<ExternalData>.instance.ConnectSkillMatch(data, members.Select(u => u.unitInfo).ToArray());
			if (!matched.Contains(_owner.unitInfo))
				return;
			foreach (CharacterUnit u in members)
			{
				if (u != _owner && matched.Contains(u.unitInfo) && !partners.Contains(u))
					partners.Add(u);
			}
		}

		// Applies the connect effects to the owner while awake.
		public void Update()
		{
			if (!IsWakeUp)
				return;
			foreach (DetailScript ds in _param)
			{
				ds.ConnectUpdate(_owner);
			}
		}

		public IEnumerator<CharacterUnit> GetEnumerator()
		{
			return partners.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return partners.GetEnumerator();
		}
	}
}

/*
 * Each Show rebuilds the mission list from the current missions, passing this screen and true to
 * Init.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionsScreenController : IScreenController
{
	public MissionListController missionList;

	public override void OnAppears()
	{
		
	}
	
	public override void Show()
	{
		base.Show();
		missionList.Init(Missions.GetCurrent(), this, true);
	}

	public override void OnDissappears()
	{
		
	}
}

/*
 * Settings screen bound to SettingScene, whose Start wraps the full-screen component in a
 * SettingComponent and, when editing ends, sends the new data to PersonAgeScene's home page,
 * copies it into its own parameter and disposes the component, while Reset reports the screen's in
 * and out times to analytics.
 */
using FairyGUI;

namespace AvatarProject
{
	[SceneHandler(SceneData.ESceneName.SettingScene, "SettingPackage", "SettingComponent")]
	public class SettingScene : BaseScene
	{
		private SettingSceneParam sceneParam;

		public class SettingSceneParam : SceneParam
		{
			public S2CCommonData Data;
		}

		public override void Start(SceneParam param)
		{
			base.Start(param);

			sceneParam = param as SettingSceneParam;
			
			if (param == null)
			{
				DebugHelper.LogWarning("设置界面没有传递参数");
				return;
			}

			this.CurrentCom.MakeFullScreen(true);

			SettingComponent setting = new SettingComponent(this.CurrentCom, sceneParam.Data);
			setting.OnSettingEnd += delegate(S2CCommonData data)
			{
				// GetPanel returns null when no PersonAgeScene is registered.
				AvatarManager.Manager<SceneManager>().GetPanel<PersonAgeScene>().ShowHomePageData(data, true);
				sceneParam.Data.CopyFrom(data);
				
				setting = null;
				this.CurrentCom.RemoveChild(this.CurrentCom);
				this.CurrentCom.Dispose();				
			};
		}

		public override void Reset()
		{
			base.Reset();

			UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 15, new UserAnalysisData
			{
				inTime = this.InTime,
				outTime = this.OutTime
			}, EAnalysisPlatform.UMeng);
		}
	}
}

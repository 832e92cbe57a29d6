

/// <summary>
/// Offers a rebuild of one building. OpenView stores it and, unless it is already upgrading, fills
/// the button with the upgrade cost in gold or mana. Pressing the button spends that cost through
/// ResourceManager, either straight away when a worker is free or after the worker-lack popup. On
/// success it starts the upgrade and returns to the main interface.
/// </summary>
internal class ViewClanRebuild : ViewBase
{
	public ItemFuncToolBtn ButtonRebuild;
	
	private BuildingBase _selBuilding = null;
	
	/// <summary>
	/// OpenView must have run first, since _selBuilding starts null.
	/// </summary>
	private void OnRebuild(int idx)
	{
		if (WorkerManage.Instance.IsHaveLeisureWorker) 
		{
			// The building's cost type picks the gold or mana upgrade cost, and DelWorkerDoUpgrade
			// is passed as the callback of the Cost call.
			Level.Instance.PlayerRole.ResourceManager.Cost (_selBuilding.CostType,(_selBuilding.CostType == AutoGenerate.Type.CostType.Gold) ? _selBuilding.UpgradingCostGold : _selBuilding.UpgradingCostMana,
			                                               true, DelWorkerDoUpgrade);	
		} 
		else 
		{			
			WorkerManage.Instance.WorkerLackPopWindow(DelWorkerLackPopWindow);			
		}
	}

	/// <summary>
	/// Runs from the worker-lack popup and makes the same Cost call as OnRebuild's free-worker
	/// branch.
	/// </summary>
	private void DelWorkerLackPopWindow()
	{
		Level.Instance.PlayerRole.ResourceManager.Cost (_selBuilding.CostType,(_selBuilding.CostType == AutoGenerate.Type.CostType.Gold) ? _selBuilding.UpgradingCostGold : _selBuilding.UpgradingCostMana,
			                                               true,DelWorkerDoUpgrade);	
	}
	private void DelWorkerDoUpgrade()
	{		
		_selBuilding.UpgradeLevelUnsafe();
		UIManager.Instance.GotoView(typeof(ViewInterface), false);
	}
	public void OpenView(BuildingBase building)
	{
		ActiveAnim();
		_selBuilding = building;
		if (_selBuilding.IsUpgrading())
		{
			ButtonRebuild.gameObject.SetActive(false);
		}
		else
		{
			ButtonRebuild.gameObject.SetActive(true);
			
			ItemFuncToolData data = new ItemFuncToolData();
			data.func = Localization.instance.Get("FUNC_REBUILD");
			data.icon = string.Empty;
			data.type = 2;
			if (_selBuilding.CostType == AutoGenerate.Type.CostType.Gold)
			{
				data.cost = _selBuilding.UpgradingCostGold;
				data.costIcon = "Gold";
			}
			else
			{
				data.cost = _selBuilding.UpgradingCostMana;
				data.costIcon = "Energy";
			}
			ButtonRebuild.FillData(data, OnRebuild);
			// The function name label is blanked after FillData.
			ButtonRebuild.funcName.text = string.Empty;
		}
	}

	protected override void ReturnView(int idx)
	{
		UIManager.Instance.GotoView(typeof(ViewClanDetails), false);
	}
}

/*
 * Keeps one clan list per search kind, indexed by the enum's int value (byName 0, random 1).
 * SetLastSearchType picks the slot that the next RefreshResult overwrites with a server clan list.
 */
using System.Collections.Generic;
using Message;

public class ClanSearchBuffer{
	private List<ClanInfoMacro>[] _results=new List<ClanInfoMacro>[]{new List<ClanInfoMacro>(),new List<ClanInfoMacro>()};
	private SearchPlayerType _lastSearchType;
	
	public enum SearchPlayerType{
		byName=0,
		random=1
	}
	
	public ClanSearchBuffer(){}
	
	/// <summary>
	/// Returns the live list, not a copy, so a later RefreshResult or clean changes what the caller
	/// holds.
	/// </summary>
	public List<ClanInfoMacro> GetLastResult(SearchPlayerType type){
		return _results[(int)type];
	}
	
	public void CleanResult(SearchPlayerType type){
		_results[(int)type].Clear();
	}
	public void CleanAll(){
		foreach(var ls in _results){
			ls.Clear();
		}
	}
	
	public void SetLastSearchType(SearchPlayerType type){
		_lastSearchType=type;
	}
	
	public void RefreshResult(GcClanList msg){
		List<ClanInfoMacro> ls=_results[(int)_lastSearchType];
		ls.Clear();
		foreach(var i in msg.ClanList){
			ls.Add(i);
		}
	}
	
}

/*
 * Links commands into a tree where each node holds a command id, its CommandParam and a list of
 * successors, each guarded by its param's enterCondation. Callers build the tree with the add
 * methods, then pass the previous command's result to popNextCommandChain, which returns the first
 * matching successor and moves this node onto that successor's own successors, so the root acts as
 * a cursor down the chain.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Command Chain: Simple Sequence-Command. Current Command Return success or failure, next command execute or not.
/// </summary>
class CommandChain
{
    /// <summary>
    /// Used as an enterCondation that matches any previous result, and as the result assumed when
    /// none is given.
    /// </summary>
    public const int CommandChainResultAuto = -255;

    public readonly int _commandId;
    public readonly CommandParam _commandParam;
    protected List<CommandChain> nextCommandChain;

    public CommandChain(int id, CommandParam param)
    {
        _commandId = id;
        _commandParam = param;
    }

    public CommandChain(int id, CommandParam param, List<CommandChain> nextList)
    {
        _commandId = id;
        _commandParam = param;
        nextCommandChain = nextList;
    }

    /// <summary>
    /// Adds a branch alongside the existing successors, to be chosen later by result; a branch
    /// whose enterCondation equals an existing one triggers the assert and is not added.
    /// </summary>
    public void addSwitchCommandChain(CommandChain next)
    {
        if (nextCommandChain != null) {
            for (int i = 0; i < nextCommandChain.Count; ++i) {
                CommandChain swic = nextCommandChain[i];
                if (swic._commandParam.enterCondation == next._commandParam.enterCondation) {
                    DebugLog.Assert(false, "warning, you have add a command with same enter condation!");
                    return;
                }
            }
        }

        if (nextCommandChain == null) {
            nextCommandChain = new List<CommandChain>();
        }
        nextCommandChain.Add(next);
    }

    /// <summary>
    /// Follows the first successor of each node to the end of that path and appends there, so other
    /// branches are not extended.
    /// </summary>
    public void addNextCommandChain(CommandChain next)
    {
        if (nextCommandChain != null) {
            nextCommandChain[0].addNextCommandChain(next);
            return;
        }

        if (nextCommandChain == null) {
            nextCommandChain = new List<CommandChain>();
            nextCommandChain.Add(next);
        }
    }

    /// <summary>Add a next command to command-chain</summary>
    /// <param name="commandType">Command type, let command handler know what command should excute</param>
    /// <param name="param">Command param, indicate command reference argument.</param>
    public void addNextCommandChain(int commandType, CommandParam param)
    {
        // Clones so the caller's param is left unchanged, then marks the new command to run
        // whatever the previous result was.
        CommandParam nextParam = param.clone();
        nextParam.enterCondation = CommandChainResultAuto;
        CommandChain nc = new CommandChain(commandType, nextParam);
        addNextCommandChain(nc);
    }

    public CommandChain getNextCommandChain(int preCommandResult = CommandChainResultAuto)
    {
        if (nextCommandChain == null) {
            return null;
        }

        // Takes the first match in list order: with successor conditions 1 and Auto, a result of 1
        // picks the first and a result of 0 picks the second.
        for (int i = 0; i < nextCommandChain.Count; ++i) {
            CommandChain next = nextCommandChain[i];
            if (next._commandParam.enterCondation == CommandChainResultAuto || next._commandParam.enterCondation == preCommandResult) {
                return next;
            }
        }
        return null;
    }

    public CommandChain popNextCommandChain(int preCommandResult = CommandChainResultAuto)
    {
        CommandChain ch = getNextCommandChain(preCommandResult);
        if (ch != null) {
            // Moves this node onto the picked node's successors, so the next call continues from
            // there.
            nextCommandChain = ch.nextCommandChain;
        }
        return ch;
    }
}

class CommandParam
{
    private Vector3 _destPoint;

    public Vector3 destPoint { 
        get { return _destPoint; }
        set { _destPoint = value; }
    }
    public Unit destUnit;
    public BuildingBase destBuilding;

    public float paramTime;
    
    public int enterCondation;

    public CommandParam()
    { }

    public CommandParam clone()
    {
        CommandParam param = new CommandParam();
        copyTo(param);

        return param;
    }

    /// <summary>
    /// Copies field by field into c and returns it; destUnit and destBuilding are references, so
    /// both params point to the same objects.
    /// </summary>
    public CommandParam copyTo(CommandParam c)
    {
        c._destPoint = this._destPoint;
        c.destUnit = this.destUnit;
        c.destBuilding = this.destBuilding;
        c.paramTime = this.paramTime;
        c.enterCondation = this.enterCondation;
        return c;
    }
}

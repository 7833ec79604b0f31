/*
 * Counts the HUD currency label up by one on each update call, from total minus amount to total.
 * For example, with total 105 and amount 5, it starts at 100 and shows 101 through 105 over five
 * updates; the sixth update returns true. If amount is zero or negative, the first update returns
 * true at once. ExitState always writes total to the label.
 */
using UnityEngine;
using PofyTools;


public class ChangeCurrencyState : StateObject<HUDController>
{
    public int amount;
    public int total;

    int _current;

    public ChangeCurrencyState()
    {
        InitializeState();
    }

    public ChangeCurrencyState(HUDController co)
    {
        _controlledObject = co;
        InitializeState();
    }

    public override void InitializeState()
    {
        _hasUpdate = true;
    }

    public override void EnterState()
    {
        _current = total - amount;
    }

	public override bool UpdateState()
	{
		if (_current >= total)
			return true;

		amount--;
		_current++;

		_controlledObject.currencyCount.text = _current.ToString();

		return false;
	}

    public override void ExitState()
    {
        amount = 0;
        _current = total;
        _controlledObject.currencyCount.text = total.ToString();
    }
}

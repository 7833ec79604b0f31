public enum XMLBindType
{
	single,
	list,
	datalist
}

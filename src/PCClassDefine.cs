/*
 * Plain class, not a component, with only an empty public constructor.
 */
using UnityEngine;

public class PCClassDefine{
	public PCClassDefine(){}
}

/*
 * Two plain containers: one keeps the given multiplier array and the other keeps a result array
 * and a money total, each storing the caller's array reference.
 */
using GarviTor.Net;
using UnityEngine;

namespace GarviTor.MiniGameUnit
{ 
   public class SGJSendData
    {
        public int[] Multiply;

            public SGJSendData(int[] fMultiply) {
            Multiply = fMultiply;
        }
    }

    public class SGJReceiveData
    {
        public int[] OutScoreN;
        public int AllMoney;

        public SGJReceiveData(int[] fOutScoreN,int fAllMoney) {
            OutScoreN = fOutScoreN;
            AllMoney = fAllMoney;
        }
    }
}

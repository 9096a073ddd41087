using System;
using DataVectorInterfaces;

namespace FunctionOptimization
{
    public class LevenbergMarquardt
    {
        public LevenbergMarquardt(int NumParams, int NumTerms, IDataVector DataVector, double StartX, double EndX, object Options) { throw new NotImplementedException(); }
        public bool Iterate(int MaxIterations, int Tolerance) { throw new NotImplementedException(); }
        public bool GetParams(ref double[] Params, ref int NumParams) { throw new NotImplementedException(); }
    }
}

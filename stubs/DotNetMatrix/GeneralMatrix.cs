// Stand-in for DotNetMatrix's GeneralMatrix (a C# port of JAMA): a dense matrix of doubles over MathNet.Numerics; Solve solves A·X = B by LU decomposition.
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace DotNetMatrix
{
	public class GeneralMatrix
	{
		Matrix<double> m_Matrix;

		public GeneralMatrix(int m, int n)
		{
			m_Matrix = Matrix<double>.Build.Dense(m, n);
		}

		GeneralMatrix(Matrix<double> matrix)
		{
			m_Matrix = matrix;
		}

		public void SetElement(int i, int j, double s)
		{
			m_Matrix[i, j] = s;
		}

		public double GetElement(int i, int j)
		{
			return m_Matrix[i, j];
		}

		// like JAMA, a singular matrix throws
		public GeneralMatrix Solve(GeneralMatrix B)
		{
			var lu = m_Matrix.LU();
			if (lu.U.Diagonal().Contains(0.0))
				throw new SystemException("Matrix is singular.");
			return new GeneralMatrix(lu.Solve(B.m_Matrix));
		}
	}
}

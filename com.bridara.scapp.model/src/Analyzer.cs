/*
 * Fits curves, computes statistics and transforms measured series. analyze takes an analysis kind,
 * calls one private routine and returns the new series object that routine builds from the x and y
 * series over the inclusive index range startIndex..endIndex. Most fitting routines follow the
 * same path. They read both series in lockstep through iterator(start, count), accumulate sums,
 * solve for coefficients and build the fitted series from them. They then iterate that fitted
 * series against y again to fill in RMS error and squared correlation. The derivative, energy and
 * data-conversion routines instead read their series from index 0 and only pass the range on to
 * the result. No state is shared between calls, and invalid input is reported by throwing
 * InvalidAnalyzeDataSourceException with a numeric code.
 */
using System;
using System.Collections.Generic;

using com.bridara.common;

namespace com.bridara.scapp.model
{
	/// <summary>
	/// Holds only static routines and no fields, so every call is independent and no instance is
	/// ever needed.
	/// </summary>
	public class Analyzer
	{
		/// <summary>
		/// Dispatches on analyzeType and returns the chosen routine's result unchanged; startIndex
		/// and endIndex are inclusive, so 10 and 19 select ten points. analyzeParam is read only by
		/// the polynomial, energy and conversion kinds, and xData_opt/yData_opt only by the
		/// two-series Y conversions, so for other kinds those arguments are not touched.
		/// </summary>
		public static AbstractSeriesData analyze( ANALYZE_TYPE analyzeType, ANALYZE_CONVERSION_TYPE analyzeSubType
			, double[] analyzeParam, string analyzeDataTitle, string analyzeUnitName
			, AbstractSeriesData xData, AbstractSeriesData yData
			, AbstractSeriesData xData_opt, AbstractSeriesData yData_opt
			, int startIndex, int endIndex )
		{
			switch( analyzeType )
			{
				case ANALYZE_TYPE.LINEAR             : return analyze_Linear( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				// QUADRATIC reuses the general polynomial fit with the order fixed at 2.
				case ANALYZE_TYPE.QUADRATIC          : return analyze_polynomial( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, 2 );
				case ANALYZE_TYPE.STATISTICS         : return analyze_statistics( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.INTEGRAL_N1        : return analyze_integral( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.INTEGRAL_N2        : return analyze_integral_accumulate( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.DERIVATEVE_N1      : return analyze_derivative( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.LAWOFENERGY_EP     : return analyze_lawofenergy_ep( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
				case ANALYZE_TYPE.LAWOFENERGY_EK     : return analyze_lawofenergy_ek( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
				case ANALYZE_TYPE.LAWOFENERGY_EM     : return analyze_lawofenergy_em( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
				// Both battery kinds run the three-constant exponential fit and then only tag the
				// result as charge or discharge.
				case ANALYZE_TYPE.BATTERY_EXP_CHARGE   : return analyze_battery_exp_charge   ( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.BATTERY_EXP_DISCHARGE: return analyze_battery_exp_discharge( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.LOG                : return analyze_curve_logarithmic( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.POWER              : return analyze_curve_power( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.EXP_AB             : return analyze_curve_exponential_ab( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.EXP_ABC            : return analyze_curve_exponential_abc( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName ); // 일반형
				case ANALYZE_TYPE.EXP_ABCD           : return analyze_curve_exponential_abcd( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName ); // 기본형
				// The order is the first parameter rounded to an integer; Math.Round rounds halves
				// to even by default, so 2.5 gives order 2 and 3.5 gives order 4.
				case ANALYZE_TYPE.POLYNOMIAL         : return analyze_polynomial( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, (int)Math.Round( analyzeParam[0] ) );
				case ANALYZE_TYPE.OSC                : return analyze_oscillation( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );
				case ANALYZE_TYPE.DATACONVERSION_X   : return analyze_dataconversion_x( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
				// Y conversions split by subtype: the single-series formula kinds share one
				// routine, while the arithmetic kinds combine yData with yData_opt point by point.
				case ANALYZE_TYPE.DATACONVERSION_Y   :
				{
					switch( analyzeSubType )
					{
						case ANALYZE_CONVERSION_TYPE.Inverse    :
						case ANALYZE_CONVERSION_TYPE.Shift      :
						case ANALYZE_CONVERSION_TYPE.AnB        : return analyze_dataconversion_y( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
						case ANALYZE_CONVERSION_TYPE.Sum       :
						case ANALYZE_CONVERSION_TYPE.Minus     :
						case ANALYZE_CONVERSION_TYPE.Divide    :
						case ANALYZE_CONVERSION_TYPE.Multi     : return analyze_dataconversion_y_other( xData, yData, xData_opt, yData_opt, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeSubType );
						// Any other conversion subtype throws NotImplementedException instead of
						// returning null.
						default : throw new NotImplementedException( "여기를 구현해야 합니다!" );
					}
				}
				// Unknown analysis kinds return null, so callers must handle a null result as well
				// as exceptions.
				default : return null;
			}
		}

		// ---------------
		// 선형 분석
		// ---------------
		private static SeriesData_Polynomial analyze_Linear( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Least-squares straight-line fit over the inclusive range: one pass accumulates the
			// sums, the closed-form normal equations give the slope A and intercept B, and two
			// more passes over y and the fitted series fill mStandardErrors. For
			// (1,2),(2,4),(3,6): n=3, S_X=6, S_Y=12, S_X2=14, S_XY=28, temp=3·14−36=6,
			// A=(84−72)/6=2 and B=(12·14−6·28)/6=0.
			int dataCount = endIndex - startIndex + 1;

			// Three points are the minimum because the residual variance below divides by
			// dataCount − 2, which would be zero or negative with fewer.
			if( dataCount < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			IEnumerator<double> xDataIter = xData.iterator( startIndex, dataCount );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, dataCount );

			double S_X2 = 0.0;
			double M_X=0,M_Y=0,A=0,B=0;

			double current_x = 0.0;
			double current_y = 0.0; 
			double S_X = 0.0;
			double S_Y = 0.0;
			double S_XY = 0.0;
			double S_YY = 0.0;

			// The loop ends as soon as either iterator runs out; all divisions afterwards still
			// use dataCount as the point count.
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				current_x = xDataIter.Current;
				current_y = yDataIter.Current;

				S_X += current_x;
				S_Y += current_y;
				S_X2 += current_x * current_x;
				S_XY += current_x * current_y;
				S_YY += current_y * current_y;
			}

			M_X = S_X / dataCount;
			M_Y = S_Y / dataCount;

			// temp is n·Σx² − (Σx)², which is zero exactly when all x values are equal, so that
			// case throws code 2 instead of dividing by zero.
			double temp = dataCount * S_X2 - S_X * S_X;
			if( 0 == temp )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			A = ( dataCount * S_XY - S_X * S_Y ) / temp;
			B = ( S_Y * S_X2 - S_X * S_XY ) / temp;

			// The fitted series is built over the same x series and range and takes unit, digits
			// and auto-range margin from y; it is then iterated like measured data to compare
			// against y.
			SeriesData_Polynomial analyzedSeriesData = new SeriesData_Polynomial( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, A, B, yData.getAutoRangeMargin() );

			double S_Y2 = 0.0;
			yDataIter = yData.iterator( startIndex, dataCount );
			IEnumerator<double> analzeDataIter = analyzedSeriesData.iterator( startIndex, dataCount );

			double sum_std_error = 0.0; 
			double sum_data = 0.0;
			// Second pass: the sum of squared residuals between y and the fitted values becomes
			// the residual variance after dividing by n − 2, and sum_data collects the fitted
			// values so S_Y2 becomes their mean.
			while( yDataIter.MoveNext() && analzeDataIter.MoveNext() )
			{
				sum_std_error += Math.Pow( yDataIter.Current - analzeDataIter.Current, 2 );
				sum_data += analzeDataIter.Current;
			}

			sum_std_error /= dataCount - 2;
			S_Y2 = sum_data / dataCount;
			
			// S_XX2 is Σ(x − mean x)², the spread of x; it is checked for zero before being used
			// as a divisor in both error terms.
			double S_XX2 = S_X2 - dataCount * ( M_X * M_X );
			if( 0 == S_XX2 )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			// Slot 0 gets sqrt(residual variance / S_XX2) and slot 1 gets sqrt(residual
			// variance)·sqrt(1/n + mean²/S_XX2); callers read these results by position.
			double std_err_intc = ( double )Math.Sqrt( sum_std_error ) / ( double )Math.Sqrt( S_XX2 );
			double std_err_slope = ( double )Math.Sqrt( sum_std_error ) * ( double )Math.Sqrt( ( 1.0 / dataCount ) + ( M_X * M_X / S_XX2 ) );

			analyzedSeriesData.mStandardErrors[ 0 ] = std_err_intc;
			analyzedSeriesData.mStandardErrors[ 1 ] = std_err_slope;

			// 상관계수
			yDataIter = yData.iterator( startIndex, dataCount );
			analzeDataIter = analyzedSeriesData.iterator( startIndex, dataCount );

			double up1 = 0.0;
			double down1 = 0.0;
			double down2 = 0.0;
			double corrCoef = 0.0;
			double var_diff = 0.0;

			// Third pass: up1, down1 and down2 build the Pearson correlation between y and the
			// fitted values, whose square becomes corrCoef, while var_diff becomes the root mean
			// square residual, this time divided by n rather than n − 2.
			while( yDataIter.MoveNext() && analzeDataIter.MoveNext() )
			{
				up1 += ( yDataIter.Current - M_Y ) * ( analzeDataIter.Current - S_Y2 );
				down1 += ( double )Math.Pow( yDataIter.Current - M_Y, 2 );
				down2 += ( double )Math.Pow( analzeDataIter.Current - S_Y2, 2 );
				var_diff += ( double )Math.Pow( yDataIter.Current - analzeDataIter.Current, 2 );
			}

			double temp3 = Math.Sqrt( down1 * down2 );
			// If either series has no variation the denominator is zero and the coefficient is
			// reported as 0 instead of NaN.
			corrCoef = ( 0 == temp3 ? 0.0 : ( double )Math.Pow( up1 / temp3, 2 ) );
			var_diff = Math.Sqrt( var_diff / dataCount );

			// Slots 2 and 3 complete the four-entry layout: RMS residual, then squared
			// correlation.
			analyzedSeriesData.mStandardErrors[ 2 ] = var_diff;
			analyzedSeriesData.mStandardErrors[ 3 ] = corrCoef;

			return analyzedSeriesData;
		}

		// ---------------
		// 다항식 분석
		// ---------------
		private static SeriesData_Polynomial analyze_polynomial( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, int pOrder )
		{
			// Fits a polynomial of order pOrder by building polynomials orthogonal over the sample
			// x values with a three-term recurrence, projecting y onto each, and expanding the
			// result into power coefficients dphi. The work arrays have max_pOrder = 15 slots and
			// the recurrence writes B, gama and old_sum at index pOrder + 1 and ui row pOrder + 2,
			// so pOrder must be at most 13.
			int max_pOrder = 15;
			int ndata = endIndex - startIndex + 1;

			if( ndata < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double[] A = new double[ max_pOrder ];
			double[] B = new double[ max_pOrder ];
			double[] gama = new double[ max_pOrder ];
			double[] phi = new double[ max_pOrder ];
			double[] vs = new double[ max_pOrder ];
			double[] dphi = new double[ max_pOrder ];
			double[] old_sum = new double[ max_pOrder ];
			double[] new_sum = new double[ max_pOrder ];
			double[] X = new double[ max_pOrder ];

			// ui rows are shifted by one: row 0 is the zero polynomial before the first, row 1 the
			// constant 1, and row k + 1 the k-th orthogonal polynomial evaluated at every point.
			double[,] ui = new double[ max_pOrder + 1, ndata + 2 ];

			double[] weight = new double[ ndata + 2 ];

			// 초기화
			int i_1, i_2;
			for( i_1 = 0; i_1 < max_pOrder + 1; i_1++ )
			{
				for( i_2 = 0; i_2 < ndata + 2; i_2++ )
				{
					ui[ i_1, i_2 ] = 0.0;
					weight[ i_2 ] = 0.0;
				}
			}

			weight = new double[ ndata + 2 ];

			int i_0;

			for( i_0 = 0; i_0 < max_pOrder; i_0++ )
			{
				A[ i_0 ] = 0.0;
				B[ i_0 ] = 0.0;
				gama[ i_0 ] = 0.0;
				phi[ i_0 ] = 0.0;
				vs[ i_0 ] = 0.0;
				dphi[ i_0 ] = 0.0;
				old_sum[ i_0 ] = 0.0;
				new_sum[ i_0 ] = 0.0;
				X[ i_0 ] = 0.0;
			}

			B[ 0 ] = 0.0;
			phi[ 0 ] = 0.0;
			gama[ 0 ] = 0.0;
			vs[ 0 ] = 0.0;
			old_sum[ 0 ] = 0.0;
			ui[ 0, 0 ] = 0.0;
			new_sum[ 0 ] = 0.0;
			dphi[ 0 ] = 0.0;
			phi[ 0 ] = 0.0;
			X[ 0 ] = 0.0;
			weight[ 0 ] = 0.0;

			int i_3;

			// Every point gets weight 1, so old_sum[0] ends as the point count n and the fit is
			// plain unweighted least squares.
			for( i_3 = 0; i_3 < ndata; i_3++ )
			{
				weight[ i_3 ] = 1.0;
				ui[ 1, i_3 ] = 1.0;
				ui[ 0, i_3 ] = 0.0;
				old_sum[ 0 ] += weight[ i_3 ];
			}
			//summing up..
			IEnumerator<double> yDataIter;
			int jj;
			IEnumerator<double> xDataIter;
			int jx, j;
			// For each order i_1, A[i_1] is the projection Σw·y·u_i / Σw·u_i² of y onto u_i,
			// B[i_1+1] is the mean of x weighted by u_i², and the next polynomial is (x −
			// B[i_1+1])·u_i − gama[i_1]·u_{i−1}, with gama[i_1+1] the ratio of successive norms.
			// Any zero norm yields 0 instead of a division by zero.
			for( i_1 = 0; i_1 <= pOrder; i_1++ )
			{
				new_sum[ i_1 ] = 0.0;
				yDataIter = yData.iterator( startIndex, ndata );

				jj = 0; // 번쨰 대상 index
				while(yDataIter.MoveNext())
				{
					new_sum[ i_1 ] += weight[ jj ] * yDataIter.Current * ui[ i_1 + 1, jj ];
					jj++;
				}

				A[ i_1 ] = ( old_sum[ i_1 ] != 0 ? new_sum[ i_1 ] / old_sum[ i_1 ] : 0.0 );
				B[ i_1 + 1 ] = 0.0;
				xDataIter = xData.iterator( startIndex, ndata );

				jx = 0;
				// With x = 1, 2, 3 and i_1 = 0: u_0 is 1 everywhere and old_sum[0] = 3, so B[1] =
				// 6/3 = 2, the next polynomial is x − 2 = (−1, 0, 1), its norm is 2 and gama[1] =
				// 2/3.
				while( xDataIter.MoveNext() )
				{
					if( old_sum[ i_1 ] != 0 )
						B[ i_1 + 1 ] += weight[ jx ] * xDataIter.Current * ( double )Math.Pow( ui[ i_1 + 1, jx ], 2 ) / old_sum[ i_1 ];
					else
						B[ i_1 + 1 ] += 0.0;
					jx++;
				}

				xDataIter = xData.iterator( startIndex, ndata );

				j = 0;
				while( xDataIter.MoveNext() )
				{
					ui[ i_1 + 1 + 1, j ] = ( xDataIter.Current - B[ i_1 + 1 ] ) * ui[ i_1 + 1, j ] - gama[ i_1 ] * ui[ i_1 - 1 + 1, j ];
					j++;
				}

				old_sum[ i_1 + 1 ] = 0.0;

				for( j = 0; j < ndata; j++ )
					old_sum[ i_1 + 1 ] += weight[ j ] * ( double )Math.Pow( ui[ i_1 + 1 + 1, j ], 2 );

				if( old_sum[ i_1 ] != 0 )
					gama[ i_1 + 1 ] = old_sum[ i_1 + 1 ] / old_sum[ i_1 ];
				else
					gama[ i_1 + 1 ] = 0.0;
			}

			for( i_1 = 0; i_1 < pOrder; i_1++ )
			{
				dphi[ i_1 ] = 0.0;
				phi[ i_1 ] = 0.0;
				vs[ i_1 ] = 0.0;
				X[ i_1 ] = 0.0;
			}

			// Conversion to power coefficients: X holds the current polynomial's coefficients by
			// power of x, vs the previous one and phi the one before, and dphi accumulates A[i]·X
			// so that dphi[k] ends as the coefficient of x^k.
			X[ 0 ] = 1;
			dphi[ 0 ] += A[ 0 ] * X[ 0 ];

			int k;
			// Each step applies the same recurrence as above, with multiplication by x done as the
			// shift vs[k − 1]; continuing x = 1, 2, 3, step 1 turns X = (1) into (−2, 1), that is
			// x − 2.
			for( i_1 = 1; i_1 <= pOrder; i_1++ )
			{
				phi[ 0 ] = vs[ 0 ];
				vs[ 0 ] = X[ 0 ];
				X[ 0 ] = -B[ i_1 ] * vs[ 0 ] - gama[ i_1 - 1 ] * phi[ 0 ];

				dphi[ 0 ] += A[ i_1 ] * X[ 0 ];

				for( k = 1; k <= i_1; k++ )
				{
					phi[ k ] = vs[ k ];
					vs[ k ] = X[ k ];
					X[ k ] = vs[ k - 1 ] - B[ i_1 ] * vs[ k ] - gama[ i_1 - 1 ] * phi[ k ];

					dphi[ k ] += A[ i_1 ] * X[ k ];
				}
			}

			// The constructor receives the order and the power coefficients; the two passes below
			// compare y against this fitted series.
			SeriesData_Polynomial analyzedSeriesData = new SeriesData_Polynomial( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, pOrder, dphi, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double totDiff = 0, totSYi = 0, totSYSi = 0;
			double up1 = 0.0, down1 = 0.0, down2 = 0.0, corrCoef = 0.0;

			yDataIter = yData.iterator( startIndex, ndata );
			IEnumerator<double> analzeDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			// First pass: root mean square residual, divided by n, and the means of y and of the
			// fitted values used for the correlation.
			while( yDataIter.MoveNext() && analzeDataIter.MoveNext() )
			{
				totDiff += ( double )Math.Pow( yDataIter.Current - analzeDataIter.Current, 2 );
				totSYi += yDataIter.Current;
				totSYSi += analzeDataIter.Current;
			}

			totDiff = Math.Sqrt( totDiff / ndata );
			totSYi = totSYi / ndata;
			totSYSi = totSYSi / ndata;

			yDataIter = yData.iterator( startIndex, ndata );
			analzeDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter.MoveNext() && analzeDataIter.MoveNext() )
			{
				dummy1 = yDataIter.Current - totSYi;
				dummy2 = analzeDataIter.Current - totSYSi;

				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2 );
				down2 += ( double )Math.Pow( dummy2, 2 );
			}

			double temp3 = Math.Sqrt( down1 * down2 );
			corrCoef = ( 0 == temp3 ? 0.0 : ( double )Math.Pow( up1 / temp3, 2 ) );

			// For polynomials mStandardErrors has its own layout: point count, order, squared
			// correlation, then RMS residual.
			analyzedSeriesData.mStandardErrors[ 0 ] = ndata;
			analyzedSeriesData.mStandardErrors[ 1 ] = pOrder;
			analyzedSeriesData.mStandardErrors[ 2 ] = corrCoef;
			analyzedSeriesData.mStandardErrors[ 3 ] = totDiff;

			return analyzedSeriesData;
		}

		private static SeriesData_Statistics analyze_statistics( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Computes descriptive statistics of y over the inclusive range. One pass gathers sum,
			// sum of squares, min, max and their positions, and closed-form spreads follow. A
			// table lookup gives tValue, a second pass gives the population variance, and a
			// quadratic count finds the most frequent value. xData is only passed through to the
			// result.
			int dataCount = endIndex - startIndex + 1;

			if( dataCount < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double sum = 0.0, sumRMS = 0.0;

			IEnumerator<double> yDataIter = yData.iterator( startIndex, dataCount );

			double min = double.MaxValue;
			double max = double.MinValue;

			int index = 0, minIdx = 0, maxIdx = 0;

			double prevVal;

			// min and max start at the extreme doubles so the first value replaces both; an index
			// is recorded only when an extreme strictly changes, so ties keep the first
			// occurrence, e.g. y = 4, 1, 1 gives minIdx 1.
			while( yDataIter.MoveNext() )
			{
				sum += yDataIter.Current;
				sumRMS += yDataIter.Current * yDataIter.Current;

				prevVal = 0;

				prevVal = min;
				min = Math.Min( min, yDataIter.Current );
				if( prevVal != min )
					minIdx = index;

				prevVal = max;
				max = Math.Max( max, yDataIter.Current );
				if( prevVal != max )
					maxIdx = index;

				index++;
			}

			double mean = 0.0;

			// With all values equal the mean is taken as that value directly, avoiding rounding
			// from sum / dataCount.
			if( min == max )
			{
				mean = max;
			}
			else
			{
				mean = sum / dataCount;
			}

			// 표준편차
			double dataSTD = Math.Sqrt( Math.Abs( ( ( dataCount * sumRMS ) - ( sum * sum ) ) / ( dataCount * ( dataCount - 1 ) ) ) );
			// 표준오차
			double dataSD = dataSTD / Math.Sqrt( dataCount );
			// 근사치표준편차
			double dataRMS = Math.Sqrt( sumRMS / dataCount );

			// dwrs and boDestData are parallel arrays of 33 entries each, and dwrs is ascending;
			// the loop below pairs the point count with one boDestData entry.
			double[] dwrs = new double[]
			{
				5   ,  6   ,  7   ,  8   ,
				9   , 10   , 11   , 12   ,
				13  , 14   , 15   , 16   ,
				17  , 18   , 19   , 20   ,
				21  , 22   , 23   , 24   ,
				25  , 26   , 27   , 28   ,
				29  , 30   , 40   , 50   ,
                                60  , 80   , 100  , 120  ,
				500
			};

			double[] boDestData = new double[]
			{
				2.015, 1.943, 1.895, 1.860 ,
				1.833, 1.812, 1.796, 1.782 ,
				1.771, 1.761, 1.753, 1.746 ,
				1.740, 1.734, 1.729, 1.725 ,
				1.721, 1.717, 1.714, 1.711 ,
				1.708, 1.706, 1.703, 1.701 ,
				1.699, 1.697, 1.684, 1.676 ,
				1.671, 1.664, 1.660, 1.658 ,
				1.645
			};

			// The last match wins, so tValue comes from the largest dwrs not above dataCount − 1:
			// dataCount = 12 gives 11, which matches up to index 6, so tValue = boDestData[6].
			// With fewer than six points nothing matches, tValue stays 0 and mDelta is 0; 501 or
			// more points use the final entry.
			double tValue = 0.0;
			int n;
			for( n = 0; n < dwrs.Length; n++ )
			{
				if( dwrs[ n ] <= dataCount - 1 )
					tValue = boDestData[ n ];
			}

			// dataDelta is tValue times the standard error dataSD computed above.
			double dataDelta = tValue * dataSTD / Math.Sqrt( dataCount );

			double dataDistance = 0.0, dataSigmaSquare = 0.0;

			int j;
			// Second pass reads y by index; dataSigmaSquare divides by n while dataSTD divides by
			// n − 1, so for 1, 2, 3 the variance stored is 2/3 while dataSTD is 1.
			for( n = 0, j = startIndex; n < dataCount; n++, j++ )
			{
				dataSigmaSquare += Math.Pow( mean - yData.get( j ), 2 );
				dataDistance += Math.Pow( yData.get( j ), 2 );
			}

			dataSigmaSquare = dataSigmaSquare / dataCount; // 분산

			dataDistance = Math.Sqrt( dataDistance / dataCount ); // RMS Error

			double Root_Dispersion = Math.Sqrt( dataSigmaSquare ); // 표준편차

			List<double> OneArray = new List<double>();

			List<double> TwoArray = new List<double>();

			int yiTimeMax = 0;				 // 최대 회수

			int yiTimeMaxCount = 0;             // 최대 회수의 개수

			double yieldsTemp2 = 0.0;				 // 반환되는 데이타 값

			int checkYieldsCountFunc = 0;       // FOR 문의 Count 검사용

			// Builds the distinct values by exact double equality, in order of first appearance,
			// then counts each one's occurrences; the nested scans make this quadratic in the
			// point count.
			for( n = 0; n < dataCount; n++ )
			{
				OneArray.Add( yData.get( n + startIndex ) );

				bool bOverLap = false;

				for( int m = 0; m < TwoArray.Count; m++ )
				{
					if( TwoArray[ m ] == yData.get( n + startIndex ) )
					{
						bOverLap = true;
					}
				}

				if( !bOverLap )
				{
					TwoArray.Add( yData.get( n + startIndex ) );
				}
			}

			int iTwoCount = TwoArray.Count;

			int[] iThreeCount = new int[ iTwoCount ];

			for( int i = 0; i < iTwoCount; i++ )
			{
				double jum = TwoArray[ i ];

				foreach( double foo in OneArray )
				{
					bool bEquals = ( double )foo == jum;
					if( bEquals == true )
						iThreeCount[ i ]++;
				}
			}

			// Only a strictly larger count replaces the best, so ties go to the value that
			// appeared first: y = 3, 5, 5, 3 gives mode 3 with count 2.
			for( checkYieldsCountFunc = 0; checkYieldsCountFunc < iTwoCount; checkYieldsCountFunc++ )
			{
				if( yiTimeMax < iThreeCount[ checkYieldsCountFunc ] )
				{
					yiTimeMax = iThreeCount[ checkYieldsCountFunc ];

					yiTimeMaxCount = checkYieldsCountFunc;
				}
			}

			yieldsTemp2 = TwoArray[ yiTimeMaxCount ];

			// halfValue is the midpoint between min and max, e.g. min 2 and max 10 give 6, and it
			// is what mMedian receives.
			double halfValue = ( max - min ) / 2.0 + min;


			SeriesData_Statistics analyzedSeriesData = new SeriesData_Statistics( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, yData.getAutoRangeMargin() );
			analyzedSeriesData.mMean = mean;
			analyzedSeriesData.mMin = min;
			analyzedSeriesData.mMax = max;
			// Positions are converted back to absolute series indices by adding startIndex.
			analyzedSeriesData.mMinIndex = minIdx + startIndex;
			analyzedSeriesData.mMaxIndex = maxIdx + startIndex;
			analyzedSeriesData.mDelta = dataDelta;
			analyzedSeriesData.mSTD = dataSTD;
			analyzedSeriesData.mSD = dataSD;
			analyzedSeriesData.mRMS = dataRMS;
			analyzedSeriesData.mModeValue = yieldsTemp2;
			analyzedSeriesData.mModeCount = yiTimeMax;
			analyzedSeriesData.mDispersion = dataSigmaSquare;
			analyzedSeriesData.mStandardDeviation = Root_Dispersion;
			analyzedSeriesData.mRMSE = dataDistance; // 2013_0619 Error 값
			analyzedSeriesData.mMedian = halfValue;

			return analyzedSeriesData;
		}


		// =====================
		// 적 분
		// =====================
		private static SeriesData_Integral analyze_integral( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Running trapezoidal integral of y over x: the output starts at 0 and gains
			// Δx·(previous y + current y)/2 per later point, so it has one value per input point.
			// x = 0, 1, 2, 3 with y = 0, 2, 2, 0 gives 0, 1, 3, 4.
			int dataCount = endIndex - startIndex + 1;

			// Four points are required here, one more than most of the fits.
			if( dataCount < 4 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 4 );
			}

			IEnumerator<double> xDataIter = xData.iterator( startIndex, dataCount );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, dataCount );

			// The first pair is consumed up front as the left edge of the first trapezoid.
			xDataIter.MoveNext();
			yDataIter.MoveNext();

			double value_x = xDataIter.Current;
			double value_y = yDataIter.Current;
			double tempValue = 0.0;
			double SumH = 0.0;

			DoubleBlockedArrayList arrayList = new DoubleBlockedArrayList();
			arrayList.push_back( 0.0 );

			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				// Δx keeps its sign, so x values that run backwards subtract area.
				tempValue = xDataIter.Current - value_x;
				SumH += ( tempValue * ( ( value_y ) + ( yDataIter.Current ) ) / 2 );
				value_x = xDataIter.Current;
				value_y = yDataIter.Current;
				arrayList.push_back( SumH );
			}

			SeriesData_Integral analyzedSeriesData = new SeriesData_Integral( xData, startIndex, endIndex,
																			  yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, arrayList, yData.getAutoRangeMargin() );
			return analyzedSeriesData;
		}

		// =====================
		// 적 분 Accumulate
		// =====================
		private static SeriesData_Integral_Accumulate analyze_integral_accumulate( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Same running trapezoid as analyze_integral but on |y|, so areas below zero add
			// instead of cancelling: y = 1 then −1 with Δx = 1 adds 1 rather than 0.
			int dataCount = endIndex - startIndex + 1;

			if( dataCount < 4 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 4 );
			}

			IEnumerator<double> xDataIter = xData.iterator( startIndex, dataCount );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, dataCount );

			xDataIter.MoveNext();
			yDataIter.MoveNext();

			double value_x = xDataIter.Current;
			// The first value is made absolute too, so value_y matches what valAyi holds in later
			// steps.
			double value_y = Math.Abs( yDataIter.Current );
			double tempValue = 0.0;
			double SumH = 0.0;

			DoubleBlockedArrayList arrayList = new DoubleBlockedArrayList();
			arrayList.push_back( 0.0 );

			double valAyi;
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				valAyi = Math.Abs( yDataIter.Current );
				tempValue = xDataIter.Current - value_x;
				SumH += ( tempValue * ( value_y + valAyi ) / 2 );
				value_x = xDataIter.Current;
				value_y = valAyi;
				arrayList.push_back( SumH );
			}

			SeriesData_Integral_Accumulate analyzedSeriesData = new SeriesData_Integral_Accumulate( xData, startIndex, endIndex,
																								   yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, arrayList, yData.getAutoRangeMargin() );
			return analyzedSeriesData;
		}

		// =====================
		// 일차 미분
		// =====================
		private static SeriesData_Derivative analyze_derivative( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// @since [ver 2.3.1] curveMinData와 curveMaxData의 X 값이 다르기 때문에 다시 구해서 analyze해야 한다.
			// ======================
			// 파라미터 체크에서 e.Data.StartIndex == e.Data.EndIndex 이면
			// 의미가 없기 때문에 그 다음부터
			// ==> 전체를 분석해서 넘겨줘야 함.
			// ======================
			int dataCount = xData.getCount();

			// Backward-difference derivative over the whole series: dataCount is xData's full
			// count and both series are read from index 0, so startIndex and endIndex only reach
			// the result constructor. Each output is (y[j] − y[j−1]) / (x[j] − x[j−1]), the first
			// is 0 and equal consecutive x give 0; x = 0, 1, 3 with y = 0, 2, 6 gives 0, 2, 2.
			if( dataCount < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			// Writes the point count to the debug log under the shown tag.
			Log.d( "devuser", String.Format( "dataCount {0}", dataCount ) );

			// The copy loop reads dataCount values from yData without checking MoveNext, so yData
			// needs at least as many values as xData.
			double[] dataInX = new double[ dataCount ];
			double[] dataInY = new double[ dataCount ];

			IEnumerator<double> xDataIter = xData.iterator( 0, dataCount );
			IEnumerator<double> yDataIter = yData.iterator( 0, dataCount );

			int j;
			for( j = 0; j < dataCount; j++ )
			{
				xDataIter.MoveNext();
				yDataIter.MoveNext();
				dataInX[ j ] = xDataIter.Current;
				dataInY[ j ] = yDataIter.Current;
			}

			double ap1, ap2, xp1, xp2;

			DoubleBlockedArrayList outYDataArray = new DoubleBlockedArrayList();
			for( j = 0; j < dataCount; j++ )
			{
				if( j <= 0 )
				{
					ap1 = 0.0;
				}
				else
				{
					ap1 = dataInY[ j - 1 ];
					ap2 = dataInY[ j ];
					xp1 = dataInX[ j - 1 ];
					xp2 = dataInX[ j ];

					if( 0 == xp2 - xp1 )
					{
						ap1 = 0.0;
					}
					else
					{
						ap1 = ( ( ap2 - ap1 ) / ( xp2 - xp1 ) );
					}
				}

				outYDataArray.push_back( ap1 );
			}

			SeriesData_Derivative analyzedSeriesData = new SeriesData_Derivative( xData, startIndex, endIndex
																				 , yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, outYDataArray
																				 , yData.getAutoRangeMargin() );

			return analyzedSeriesData;
		}


		// =========================
		// 역학적 에너지 함수 EP
		// Ep = m*g*h
		// =========================
		private static SeriesData_LawOfEnergy analyze_lawofenergy_ep( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, double[] analyzeParam )
		{
			// Potential-energy series: every y value is multiplied by analyzeParam[0] (massval)
			// and analyzeParam[1] (gs_f) over the first min(count x, count y) points from index 0,
			// regardless of the range. Mass 2, gs_f 9.8 and y 0.5 give 9.8; only empty input
			// throws.
			int nmin = Math.Min( xData.getCount(), yData.getCount() );

			if( nmin <= 0 )
			{
				throw new InvalidAnalyzeDataSourceException( 1 );
			}

			double massval = analyzeParam[ 0 ];
			double gs_f = analyzeParam[ 1 ];

			DoubleBlockedArrayList tempArray = new DoubleBlockedArrayList();
			IEnumerator<double> yDataIter = yData.iterator( 0, nmin );

			int i;
			for( i = 0; i < nmin; i++ )
			{
				yDataIter.MoveNext();
				tempArray.push_back( massval * gs_f * yDataIter.Current );
			}

			SeriesData_LawOfEnergy analyzedSeriesData = new SeriesData_LawOfEnergy( 
				  xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName
				, ANALYZE_TYPE.LAWOFENERGY_EP, tempArray, yData.getAutoRangeMargin() );

			return analyzedSeriesData;
		}


		// =========================
		// 역학적 에너지 함수 EK
		// Ek = 0.5 * m * v^2
		// =========================
		private static SeriesData_LawOfEnergy analyze_lawofenergy_ek( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, double[] analyzeParam )
		{
			// Kinetic-energy series: the slope between consecutive points is squared and
			// multiplied by 0.5·analyzeParam[0], over the whole overlap of both series from index
			// 0. More than two points are required.
			int nmin = Math.Min( xData.getCount(), yData.getCount() );

			if( nmin <= 2 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 2 );
			}

			double massval = analyzeParam[ 0 ];

			DoubleBlockedArrayList tempArray = new DoubleBlockedArrayList();
			IEnumerator<double> xDataIter = xData.iterator( 0, nmin );
			IEnumerator<double> yDataIter = yData.iterator( 0, nmin );

			xDataIter.MoveNext();
			yDataIter.MoveNext();

			double prev_value_x = xDataIter.Current;
			double prev_value_y = yDataIter.Current;
			double Sub_value_x;
			double Sub_value_y;
			double value_z;
			double value_v;

			for( int i = 1; i < nmin; i++ )
			{
				xDataIter.MoveNext();
				yDataIter.MoveNext();

				// Both differences are previous minus current, so their ratio equals the forward
				// slope; equal consecutive x make the divisor zero and the double division then
				// yields an infinity or NaN rather than an exception.
				Sub_value_x = prev_value_x - xDataIter.Current;
				Sub_value_y = prev_value_y - yDataIter.Current;

				value_z = Sub_value_y / Sub_value_x;

				value_v = 0.5 * massval * value_z * value_z;

				// The first value is pushed twice so the output has nmin values aligned with the
				// input points: x = 0, 1, 2, y = 0, 2, 6 and mass 1 give slopes 2 and 4, hence 2,
				// 2, 8.
				if( 1 == i )
				{
					tempArray.push_back( value_v );
				}

				tempArray.push_back( value_v );

				prev_value_x = xDataIter.Current;
				prev_value_y = yDataIter.Current;
			}

			SeriesData_LawOfEnergy analyzedSeriesData = new SeriesData_LawOfEnergy( 
				   xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName
				 , ANALYZE_TYPE.LAWOFENERGY_EK, tempArray, yData.getAutoRangeMargin() );

			return analyzedSeriesData;
		}


		// ==============================
		// 역학적 에너지 함수 EM
		// Em = Ep + Ek = ( m*g*h + 0.5 * m * v^2 )
		// ==============================
		private static SeriesData_LawOfEnergy analyze_lawofenergy_em( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, double[] analyzeParam )
		{
			// Total energy: builds the EP and EK series with the same parameters, so analyzeParam
			// needs both entries, and adds them point by point. Both have exactly maxvar values
			// because they use the same overlap count, so the iterators never run short.
			int maxvar = Math.Min( xData.getCount(), yData.getCount() );

			if( maxvar <= 2 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 2 );
			}

			SeriesData_LawOfEnergy epData = analyze_lawofenergy_ep( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );
			SeriesData_LawOfEnergy ekData = analyze_lawofenergy_ek( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName, analyzeParam );

			DoubleBlockedArrayList tempArray = new DoubleBlockedArrayList();

			IEnumerator<double> epDataIter = epData.iterator( 0, maxvar );
			IEnumerator<double> ekDataIter = ekData.iterator( 0, maxvar );

			int j;
			for( j = 0; j < maxvar; j++ )
			{
				epDataIter.MoveNext();
				ekDataIter.MoveNext();
				tempArray.push_back( epDataIter.Current + ekDataIter.Current );
			}

			SeriesData_LawOfEnergy analyzedSeriesData = new SeriesData_LawOfEnergy(
				   xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName
				 , ANALYZE_TYPE.LAWOFENERGY_EM, tempArray, yData.getAutoRangeMargin() );

			return analyzedSeriesData;
		}

		// --------------
		// 배터리 특성
		// --------------
		private static SeriesData_Exponential analyze_battery_exp_charge( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Needs ten points, the same minimum the three-constant exponential fit checks, then
			// tags the fit as a charge curve; a null fit is passed on as null.
			int ndata = endIndex - startIndex + 1;

			if( ndata < 10 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 10 );
			}

			SeriesData_Exponential analyzedSeriesData = analyze_curve_exponential_abc( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );

			if( null != analyzedSeriesData )
			{
				analyzedSeriesData.setBatteryCharge();
				return analyzedSeriesData;
			}

			return null;
		}

		/// <summary>
		/// Same as the charge variant except the result is tagged as a discharge curve.
		/// </summary>
		private static SeriesData_Exponential analyze_battery_exp_discharge( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			int ndata = endIndex - startIndex + 1;

			if( ndata < 10 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 10 );
			}

			SeriesData_Exponential analyzedSeriesData = analyze_curve_exponential_abc( xData, yData, startIndex, endIndex, analyzeDataTitle, analyzeUnitName );

			if( null != analyzedSeriesData )
			{
				analyzedSeriesData.setBatteryDischarge();
				return analyzedSeriesData;
			}

			return null;
		}

		// ----------------------
		// 대수 함수 분석
		// ----------------------
		private static SeriesData_Logarithmic analyze_curve_logarithmic( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Fits y = A·ln x + B by ordinary least squares on the pairs (ln x, y); the
			// constructor receives them in the order B, A. The fitted series is then compared with
			// y for RMSE and squared correlation.
			int ndata = endIndex - startIndex + 1;

			if( ndata < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double value_x = 0.0;
			double S_X, S_Y, S_XY, S_XX;
			S_X = S_Y = S_XY = S_XX = 0.0;
			double A, B;

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				value_x = xDataIter.Current;

				// An x of exactly 0 is replaced by 1.0E-10 so the logarithm stays finite (about
				// −23.03); any negative x rejects the whole fit with code 3.
				if( 0 == value_x )
				{
					value_x = 1.0E-10;
				}
				else if( 0 > value_x )
				{
					throw new InvalidAnalyzeDataSourceException( 3 );
				}

				value_x = ( double )Math.Log( value_x );

				S_Y += yDataIter.Current;
				S_X += value_x;
				S_XY += yDataIter.Current * value_x;
				S_XX += value_x * value_x;
			}

			// Zero when every ln x is the same, i.e. all x equal, which would leave the slope
			// undefined.
			double S_XX2 = ndata * S_XX - ( double )Math.Pow( S_X, 2 );

			if( 0 == S_XX2 )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			A = ( ndata * S_XY - S_Y * S_X ) / S_XX2;
			// The intercept follows from the sums: (Σy − A·Σln x) / n.
			B = ( S_Y - A * S_X ) / ndata;

			SeriesData_Logarithmic analyzedSeriesData = new SeriesData_Logarithmic( xData, startIndex, endIndex,
																					yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, B, A, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double totDiff = 0, totSYi = 0, totSYSi = 0;
			double up1 = 0.0, down1 = 0.0, down2 = 0.0, corrCoef = 0.0;

			IEnumerator<double> yDataIter2 = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double temp;
			// The first pass gives RMSE divided by n for mRMSE; the second forms the squared
			// correlation between y and the fit for mRSquare.
			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				temp = yDataIter2.Current - analyzedSeriesDataIter.Current;
				totDiff += temp * temp;
				totSYi += yDataIter2.Current;
				totSYSi += analyzedSeriesDataIter.Current;
			}

			totDiff = ( double )Math.Sqrt( totDiff / ndata );
			totSYi = totSYi / ndata;
			totSYSi = totSYSi / ndata;

			yDataIter2 = yData.iterator( startIndex, ndata );
			analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				dummy1 = yDataIter2.Current - totSYi;
				dummy2 = analyzedSeriesDataIter.Current - totSYSi;
				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2 );
				down2 += ( double )Math.Pow( dummy2, 2 );
			}

			double temp3 = ( double )Math.Sqrt( down1 * down2 );
			corrCoef = ( 0 == temp3 ? 0.0 : Math.Pow( up1 / temp3, 2.0d ) );

			analyzedSeriesData.mRMSE = totDiff;
			analyzedSeriesData.mRSquare = corrCoef;

			return analyzedSeriesData;
		}

		// ------------
		// 벡승 분석
		// ------------
		private static SeriesData_Power analyze_curve_power( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Fits y = B·x^A as a straight line of ln y on ln x: A is the slope and B the
			// exponential of the intercept. For (1,2), (2,8), (4,32) the log-log slope is 2 and
			// the intercept ln 2, so A = 2 and B = 2.
			int ndata = endIndex - startIndex + 1;

			if( ndata < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double value_x, value_y;
			double value_xx = 0.0, value_yx = 0.0;
			double S_X, S_Y, S_XX, S_LX, S_LY, S_LXX, S_LXY;
			S_X = S_Y = S_XX = S_LX = S_LY = S_LXX = S_LXY = 0.0;
			double A, B;

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				value_x = xDataIter.Current;
				// Zero x or y becomes 1.0E-10 so the logarithm is finite; negative x throws code 3
				// and negative y code 4.
				if( 0 == value_x )
				{
					value_x = 1.0E-10;
				}
				else if( 0 > value_x )
				{
					throw new InvalidAnalyzeDataSourceException( 3 );
				}

				value_y = yDataIter.Current;
				if( 0 == value_y )
				{
					value_y = 1.0E-10;
				}
				else if( 0 > value_y )
				{
					throw new InvalidAnalyzeDataSourceException( 4 );
				}

				// S_X and S_XX use raw x, not ln x; they feed only the error terms below.
				S_X += value_x;
				S_Y += value_y;
				S_XX += value_x * value_x;

				value_xx = ( double )Math.Log( value_x );
				value_yx = ( double )Math.Log( value_y );

				S_LX += value_xx;
				S_LY += value_yx;
				S_LXX += value_xx * value_xx;
				S_LXY += value_xx * value_yx;
			}

			double avg_data = S_X / ndata;

			double S_XX2 = ndata * S_LXX - S_LX * S_LX;

			if( 0 == S_XX2 )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			A = ( ndata * S_LXY - S_LX * S_LY ) / S_XX2;
			B = ( double )Math.Exp( ( S_LY - A * S_LX ) / ndata );

			SeriesData_Power analyzedSeriesData = new SeriesData_Power( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit,
																		analyzeDataTitle, analyzeUnitName, B, A, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double sumx = 0, summinus = 0, sum1 = 0, can1 = 0, up1 = 0, down1 = 0, down2 = 0, corrCoef = 0;

			IEnumerator<double> yDataIter2 = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				summinus += ( double )Math.Pow( yDataIter2.Current - analyzedSeriesDataIter.Current, 2 );
				sum1 += yDataIter2.Current;
				can1 += analyzedSeriesDataIter.Current;
			}

			// summinus is the residual standard deviation with n − 2 degrees of freedom, and sumx
			// is Σ(x − mean x)² on raw x, which must be nonzero.
			summinus = Math.Sqrt( summinus / ( ndata - 2 ) );

			sumx = S_XX - ndata * ( avg_data * avg_data );
			sum1 = sum1 / ndata;
			can1 = can1 / ndata;

			if( 0 == sumx )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			double std_err_intc = ( double )summinus * ( double )Math.Sqrt( ( 1.0 / ndata ) + ( avg_data * avg_data ) / sumx );
			double std_err_slope = ( double )summinus / ( double )Math.Sqrt( sumx );

			// 상관계수
			yDataIter2 = yData.iterator( startIndex, ndata );
			analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				dummy1 = yDataIter2.Current - sum1;
				dummy2 = analyzedSeriesDataIter.Current - can1;
				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2 );
				down2 += ( double )Math.Pow( dummy2, 2 );
			}

			double temp3 = ( double )Math.Sqrt( down1 * down2 );
			corrCoef = ( 0 == temp3 ? 0.0 : ( double )Math.Pow( up1 / temp3, 2 ) );

			// mSE_A gets the term with 1/n + mean²/sumx and mSE_B the one divided by sqrt(sumx);
			// mRSquare gets the squared correlation.
			analyzedSeriesData.mSE_A = std_err_intc;
			analyzedSeriesData.mSE_B = std_err_slope;
			analyzedSeriesData.mRSquare = corrCoef;

			return analyzedSeriesData;
		}

		// ----------------
		// 지수함수 109
		// ----------------
		private static SeriesData_Exponential analyze_curve_exponential_ab( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Fits y = A·e^{K·x}. K comes from a least-squares fit of ln y on x weighted by the y
			// values themselves, then A is taken as the average ratio of consecutive y steps to
			// consecutive e^{Kx} steps before the fitted series is built.
			int ndata = endIndex - startIndex + 1;
			if( ndata < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double value_y;
			double value_yx;
			double S_X = 0.0D;
			double S_Y = 0.0D;
			double S_XX = 0.0D;
			double S_XY = 0.0D;
			double S_XXY = 0.0D;
			double S_YYX = 0.0D;
			double S_XYX = 0.0D;

			double[] dataInAx = new double[ ndata ];
			double[] dataInAy = new double[ ndata ];

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			int i = 0;
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				dataInAx[ i ] = xDataIter.Current;
				dataInAy[ i ] = yDataIter.Current;

				// Zero y becomes 1.0E-10 for the logarithm and negative y throws code 4; the
				// arrays keep the raw values used in the A estimate.
				value_y = yDataIter.Current;
				if( 0 == value_y )
				{
					value_y = 1.0E-10;
				}
				else if( 0 > value_y )
				{
					throw new InvalidAnalyzeDataSourceException( 4 );
				}
				value_yx = ( double )Math.Log( value_y );

				S_X += xDataIter.Current;
				S_Y += value_y;
				S_XX += xDataIter.Current * xDataIter.Current;
				S_XY += xDataIter.Current * value_y;
				S_XXY += xDataIter.Current * xDataIter.Current * value_y;
				S_YYX += value_y * value_yx;
				S_XYX += xDataIter.Current * value_y * value_yx;

				i++;
			}

			// S_XY2 is the determinant Σy·Σx²y − (Σxy)² of the weighted normal equations; zero
			// means K cannot be solved.
			double S_XY2 = S_Y * S_XXY - ( double )Math.Pow( S_XY, 2 );

			if( 0 == S_XY2 )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			double A = ( double )Math.Exp( S_XXY * S_YYX - S_XY * S_XYX ) / S_XY2;
			// K is the slope of the weighted fit, solved by Cramer's rule with S_XY2 as the
			// determinant.
			double K = ( S_Y * S_XYX - S_XY * S_YYX ) / S_XY2;

			// 위의 모든 코드는 이전 프로그램에서 가져온 코드인데 이건 안 맞음.
			// 더 큰 문제는 A, K를 적절하게 뽑아낸다고 하여도
			// SeriesDta_Exponential의 모델이 A * exp(Bx) 모델이기 때문에
			// 이전프로그램의 계산에서는 exp값이 틀렸음.
			// 그래서 값을 확인해서 재정리
			// 정확하게는 아닐 수 있지만 fitting은 가능해 보임.

			A = 0.0D;
			int cnt = ndata - 1;

			// Each term divides a y step by the matching step of e^{Kx}, which recovers the
			// amplitude exactly for noise-free data: y = 3e^x at x = 0 and 1 gives (3e − 3)/(e −
			// 1) = 3.
			for( i = 0; i < cnt; i++ )
				A += ( dataInAy[ i + 1 ] - dataInAy[ i ] ) / ( ( double )Math.Exp( K * dataInAx[ i + 1 ] ) - ( double )Math.Exp( K * dataInAx[ i ] ) );

			A = A / cnt;

			SeriesData_Exponential analyzedSeriesData = new SeriesData_Exponential( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit,
																					analyzeDataTitle, analyzeUnitName, A, K, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double sumx = 0, sum1 = 0, can1 = 0, up1 = 0, down1 = 0, down2 = 0;

			yDataIter = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			while( yDataIter.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				sum1 += yDataIter.Current;
				can1 += analyzedSeriesDataIter.Current;
				sumx += ( double )Math.Pow( yDataIter.Current - analyzedSeriesDataIter.Current, 2 );
			}

			// The residual variance uses n − 2, and the spread of x, S_XX2, must be nonzero before
			// the error terms divide by it.
			sumx /= ndata - 2;
			sum1 /= ndata;
			can1 /= ndata;

			double avg_data = S_X / ndata;
			double S_XX2 = S_XX - ndata * ( avg_data * avg_data );

			if( 0 == S_XX2 )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			double std_err_intc = ( double )Math.Sqrt( sumx ) / ( double )Math.Sqrt( S_XX2 );
			double std_err_slope = ( double )Math.Sqrt( sumx ) * ( double )Math.Sqrt( ( 1.0 / ndata ) + ( avg_data * avg_data / S_XX2 ) );

			// 상관계수
			yDataIter = yData.iterator( startIndex, ndata );
			analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				dummy1 = yDataIter.Current - sum1;
				dummy2 = analyzedSeriesDataIter.Current - can1;
				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2.0d );
				down2 += ( double )Math.Pow( dummy2, 2.0d );
			}

			double temp3 = ( double )Math.Sqrt( down1 * down2 );
			double corrCoef = ( 0 == temp3 ? 0.0d : ( double )Math.Pow( up1 / temp3, 2 ) );

			// Layout here: two error terms, then the squared correlation in slot 2.
			analyzedSeriesData.mStandardErrors[ 0 ] = std_err_intc;
			analyzedSeriesData.mStandardErrors[ 1 ] = std_err_slope;
			analyzedSeriesData.mStandardErrors[ 2 ] = corrCoef;

			return analyzedSeriesData;
		}

		// ----------------
		// 지수함수 110
		// ----------------
		private static SeriesData_Exponential analyze_curve_exponential_abc( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Fits a three-constant exponential in stages. Rising data is mirrored so it decays,
			// and a rate B is estimated from ratios of secant slopes. An offset C comes from the
			// first point, then a log-linear fit of (y − C) on (x − x1V), weighted by y − C, gives
			// the final amplitude CT and rate B. Unmirroring then makes C + CT equal the first
			// original y. Needs ten points and returns null when no point lies above C.
			int ndata = endIndex - startIndex + 1;
			if( ndata < 10 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 10 );
			}

			double value_modify = 0.0d;
			int valueY_Modify = 1;
			double firstValue = yData.get( startIndex );
			double lastValue = yData.get( endIndex );

			// Rising data (first below last) is flipped to lastValue − y, e.g. 1, 4, 10 becomes 9,
			// 6, 0, so the later stages always see a series whose end is no higher than its start.
			if( firstValue < lastValue )
			{
				valueY_Modify = -1;
				value_modify = lastValue;
			}
			else
			{
				valueY_Modify = 1;
				value_modify = 0;
			}

			// 2013_0619 기존 상수로 맞춘 사각형을 바꿔야 했기에 X 와 Y 배열을 만듬
			double[] dataInAx = new double[ ndata ];
			double[] dataInAy = new double[ ndata ];

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			int i = 0;
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				if( valueY_Modify < 0 )
				{
					dataInAy[ i ] = yDataIter.Current * valueY_Modify + value_modify;
				}
				else
				{
					dataInAy[ i ] = yDataIter.Current;
				}

				dataInAx[ i ] = xDataIter.Current;

				i++;
			}

			// x1V, the first x, is the origin of every exponent below, so the exponential term
			// equals 1 at the first point.
			double x1V = dataInAx[ 0 ];

			// 상수들
			// ======================================================
			double B  = 0.0d;
			double B2 = 0.0d;
			double C = 0.0d;
			double CT = 0.0d;
			double YVal1 = 0.0d;
			double YVal2 = 0.0d;
			double XVal1 = 0.0d;
			double XVal2 = 0.0d;
			double CVal1 = 0.0d;
			double XVal3 = 0.0d;
			double YVal3 = 0.0d;
			int i_down1 = 0;

			// For windows i..i+4, the secant slope over [i+2, i+4] divided by the one over [i,
			// i+2] is e^{2Bh} for a constant plus an exponential sampled at even spacing h. So
			// 2·ln(ratio)/(x[i+4] − x[i]) = 2·2Bh/4h recovers B. Only positive ratios are
			// averaged, window starts begin at index 1, and a repeated x inside a window throws
			// code 2.
			for( i = 1; i < ndata - 4; i++ )
			{
				YVal3 = dataInAx[ i + 4 ] - dataInAx[ i + 2 ];
				if( 0 == YVal3 )
				{
					throw new InvalidAnalyzeDataSourceException( 2 );
				}

				XVal3 = dataInAy[ i + 4 ] - dataInAy[ i + 2 ];
				XVal1 = XVal3 / YVal3;

				YVal3 = dataInAx[ i + 2 ] - dataInAx[ i ];
				if( 0 == YVal3 )
				{
					throw new InvalidAnalyzeDataSourceException( 2 );
				}

				XVal3 = dataInAy[ i + 2 ] - dataInAy[ i ];
				XVal2 = XVal3 / YVal3;

				if( 0 != XVal2 )
				{
					YVal1 = XVal1 / XVal2;
					if( 0 < YVal1 )
					{
						YVal3 = dataInAx[ i + 4 ] - dataInAx[ i ];
						if( 0 == YVal3 )
						{
							throw new InvalidAnalyzeDataSourceException( 2 );
						}

						B += 2.0d * ( double )Math.Log( YVal1 ) / YVal3;
						i_down1++;
					}
				}
			}

			if( 0 < i_down1 )
			{
				B /= ( double )i_down1;
			}
			else
			{
				B = 0.0d;
			}

			i_down1 = 0;

			// With B fixed, CT is averaged from y steps divided by e^{B(x − x1V)} steps, and C =
			// y'0 − CT because the exponential term is 1 at x1V.
			for( i = 1; i < ndata - 2; i++ )
			{
				YVal2 = ( double )Math.Exp( B * ( dataInAx[ i + 1 ] - x1V ) ) - ( double )Math.Exp( B * ( dataInAx[ i ] - x1V ) );
				if( 0 != YVal2 )
				{
					CT += ( dataInAy[ i + 1 ] - dataInAy[ i ] ) / YVal2;
					i_down1++;
				}
			}

			CT = 0 < i_down1 ? CT / ( double )i_down1 : 0.0d;
			C = dataInAy[ 0 ] - CT;

			double temp1, temp2, temp3, temp4, temp5, temp7;

			temp1 = temp2 = temp3 = temp4 = temp5 = temp7 = 0.0d;
			i_down1 = 0;

			// Points with y' − C ≤ 0 are skipped because their logarithm is undefined; the sums
			// form the weighted normal equations for ln(y' − C) = B2 + CVal1·(x − x1V).
			for( i = 1; i < ndata - 2; i++ )
			{
				temp7 = dataInAy[ i ] - C;
				if( 0 < temp7 )
				{
					temp1 += ( double )Math.Pow( dataInAx[ i ] - x1V, 2 ) * temp7;
					temp2 += temp7 * ( double )Math.Log( temp7 );
					temp3 += ( dataInAx[ i ] - x1V ) * temp7;
					temp4 += temp7;
					temp5 += ( dataInAx[ i ] - x1V ) * temp7 * ( double )Math.Log( temp7 );
					i_down1++;
				}
			}

			// If no point lies above C there is nothing to fit, and null is returned; the battery
			// routines pass this null on.
			if( 0 >= i_down1 )
			{
				return null;
			}

			// Cramer's rule on the weighted sums: B2 is the intercept, the logarithm of the
			// amplitude, and CVal1 the slope, which becomes the final rate.
			B2 = ( temp1 * temp2 - temp3 * temp5 ) / ( temp4 * temp1 - ( double )Math.Pow( temp3, 2 ) );
			CVal1 = ( temp4 * temp5 - temp3 * temp2 ) / ( temp4 * temp1 - ( double )Math.Pow( temp3, 2 ) );

			B = CVal1;
			// Unmirroring: CT takes the sign of valueY_Modify and C is chosen so C + CT equals the
			// first original y. Falling data gives CT = e^{B2}, C = y0 − CT; rising data gives CT
			// = −e^{B2}, C = y0 + e^{B2}.
			CT = ( double )Math.Exp( B2 ) * valueY_Modify;
			C = valueY_Modify * ( dataInAy[ 0 ] - CT * valueY_Modify ) + value_modify;

			// The constructor receives CT, B, C and the origin x1V.
			SeriesData_Exponential analyzedSeriesData = new SeriesData_Exponential( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit,
																					analyzeDataTitle, analyzeUnitName, CT, B, C, x1V, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double sumx = 0, sum1 = 0, can1 = 0, up1 = 0, down1 = 0, down2 = 0;

			IEnumerator<double> yDataIter2 = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			// RMSE here divides by n; slot 0 receives the squared correlation and slot 1 the RMSE,
			// a different layout from analyze_curve_exponential_ab.
			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				sumx += ( double )Math.Pow( yDataIter2.Current - analyzedSeriesDataIter.Current, 2 );
				sum1 += yDataIter2.Current;
				can1 += analyzedSeriesDataIter.Current;
			}

			sumx = ( double )Math.Sqrt( sumx / ndata );
			sum1 = sum1 / ndata;
			can1 = can1 / ndata;

			// 상관계수
			yDataIter2 = yData.iterator( startIndex, ndata );
			analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				dummy1 = yDataIter2.Current - sum1;
				dummy2 = analyzedSeriesDataIter.Current - can1;
				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2 );
				down2 += ( double )Math.Pow( dummy2, 2 );
			}

			double temp8 = ( double )Math.Sqrt( down1 * down2 );
			double corrCoef = ( 0 == temp8 ? 0.0d : Math.Pow( up1 / temp8, 2 ) );

			analyzedSeriesData.mStandardErrors[ 0 ] = corrCoef;
			analyzedSeriesData.mStandardErrors[ 1 ] = sumx;

			return analyzedSeriesData;
		}

		// ----------------
		// 지수함수 111
		// ----------------
		private static SeriesData_Exponential analyze_curve_exponential_abcd( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Runs the same staged fit as analyze_curve_exponential_abc and additionally passes D
			// = x1V·B to the constructor; the ten-point minimum, the null return and the
			// mStandardErrors layout (squared correlation, then RMSE) are the same.
			int ndata = endIndex - startIndex + 1;
			if( ndata < 10 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 10 );
			}

			double value_modify = 0.0d;
			int valueY_Modify = 1;
			double firstValue = yData.get( startIndex );
			double lastValue = yData.get( endIndex );

			// Rising data is mirrored to lastValue − y exactly as in the three-constant fit, and
			// unmirrored the same way at the end.
			if( firstValue < lastValue )
			{
				valueY_Modify = -1;
				value_modify = lastValue;
			}
			else
			{
				valueY_Modify = 1;
				value_modify = 0;
			}
			// 2013_0619 기존 상수로 맞춘 사각형을 바꿔야 했기에 X 와 Y 배열을 만듬
			double[] dataInAx = new double[ ndata ];
			double[] dataInAy = new double[ ndata ];

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			int i = 0;
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				if( valueY_Modify < 0 )
				{
					dataInAy[ i ] = yDataIter.Current * valueY_Modify + value_modify;
				}
				else
				{
					dataInAy[ i ] = yDataIter.Current;
				}

				dataInAx[ i ] = xDataIter.Current;

				i++;
			}

			double x1V = dataInAx[ 0 ];

			// 상수들
			// ======================================================
			double B = 0.0d;
			double B2 = 0.0d;
			double C = 0.0d;
			double CV1 = 0.0d;
			double YVal1 = 0.0d;
			double YVal2 = 0.0d;
			double XVal1 = 0.0d;
			double XVal2 = 0.0d;
			double CVal1 = 0.0d;
			double XVal3 = 0.0d;
			double YVal3 = 0.0d;
			int i_down1 = 0;

			// Rate estimate from ratios of secant slopes over windows i..i+4, averaged over the
			// positive ratios; a repeated x inside a window throws code 2.
			for( i = 1; i < ndata - 4; i++ )
			{
				YVal3 = dataInAx[ i + 4 ] - dataInAx[ i + 2 ];

				if( 0 == YVal3 )
				{
					throw new InvalidAnalyzeDataSourceException( 2 );
				}

				XVal3 = dataInAy[ i + 4 ] - dataInAy[ i + 2 ];
				XVal1 = XVal3 / YVal3;

				YVal3 = dataInAx[ i + 2 ] - dataInAx[ i ];

				if( 0 == YVal3 )
				{
					throw new InvalidAnalyzeDataSourceException( 2 );
				}

				XVal3 = dataInAy[ i + 2 ] - dataInAy[ i ];
				XVal2 = XVal3 / YVal3;

				if( 0 != XVal2 )
				{
					YVal1 = XVal1 / XVal2;
					if( 0 < YVal1 )
					{
						YVal3 = dataInAx[ i + 4 ] - dataInAx[ i ];
						if( 0 == YVal3 )
						{
							throw new InvalidAnalyzeDataSourceException( 2 );
						}

						B += 2.0d * ( double )Math.Log( YVal1 ) / YVal3;
						i_down1++;
					}
				}
			}

			if( 0 < i_down1 )
			{
				B /= ( double )i_down1;
			}
			else
			{
				B = 0.0d;
			}

			i_down1 = 0;

			// CV1 plays the role CT has in the three-constant fit: the averaged amplitude that
			// sets C = y'0 − CV1.
			for( i = 1; i < ndata - 2; i++ )
			{
				YVal2 = ( double )Math.Exp( B * ( dataInAx[ i + 1 ] - x1V ) ) - ( double )Math.Exp( B * ( dataInAx[ i ] - x1V ) );
				if( 0 != YVal2 )
				{
					CV1 += ( dataInAy[ i + 1 ] - dataInAy[ i ] ) / YVal2;
					i_down1++;
				}
			}

			CV1 = 0 < i_down1 ? CV1 / ( double )i_down1 : 0.0d;
			C = dataInAy[ 0 ] - CV1;
			double temp1, temp2, temp3, temp4, temp5, temp7, CT;

			temp1 = temp2 = temp3 = temp4 = temp5 = temp7 = 0.0d;
			i_down1 = 0;

			for( i = 1; i < ndata - 2; i++ )
			{
				temp7 = dataInAy[ i ] - C;
				if( 0 < temp7 )
				{
					temp1 += ( double )Math.Pow( dataInAx[ i ] - x1V, 2 ) * temp7;
					temp2 += temp7 * ( double )Math.Log( temp7 );
					temp3 += ( dataInAx[ i ] - x1V ) * temp7;
					temp4 += temp7;
					temp5 += ( dataInAx[ i ] - x1V ) * temp7 * ( double )Math.Log( temp7 );
					i_down1++;
				}
			}

			// No point above C leaves nothing to fit, so null is returned.
			if( 0 >= i_down1 )
			{
				return null;
			}

			B2 = ( temp1 * temp2 - temp3 * temp5 ) / ( temp4 * temp1 - ( double )Math.Pow( temp3, 2 ) );
			CVal1 = ( temp4 * temp5 - temp3 * temp2 ) / ( temp4 * temp1 - ( double )Math.Pow( temp3, 2 ) );

			B = CVal1;
			CT = ( double )Math.Exp( B2 ) * valueY_Modify;
			C = valueY_Modify * ( dataInAy[ 0 ] - CT * valueY_Modify ) + value_modify;
			// D is the rate times the first x, e.g. x1V = 2 and B = −0.5 give D = −1.
			double D = x1V * B;

			SeriesData_Exponential analyzedSeriesData = new SeriesData_Exponential( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit,
																					analyzeDataTitle, analyzeUnitName, CT, B, D, C, x1V, yData.getAutoRangeMargin() );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double sumx = 0, sum1 = 0, can1 = 0, up1 = 0, down1 = 0, down2 = 0;

			IEnumerator<double> yDataIter2 = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				sumx += ( double )Math.Pow( yDataIter2.Current - analyzedSeriesDataIter.Current, 2 );
				sum1 += yDataIter2.Current;
				can1 += analyzedSeriesDataIter.Current;
			}

			sumx = ( double )Math.Sqrt( sumx / ndata );
			sum1 = sum1 / ndata;
			can1 = can1 / ndata;

			// 상관계수
			yDataIter2 = yData.iterator( startIndex, ndata );
			analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double dummy1, dummy2;

			while( yDataIter2.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				dummy1 = yDataIter2.Current - sum1;
				dummy2 = analyzedSeriesDataIter.Current - can1;
				up1 += dummy1 * dummy2;
				down1 += ( double )Math.Pow( dummy1, 2 );
				down2 += ( double )Math.Pow( dummy2, 2 );
			}

			double temp9 = ( double )Math.Sqrt( down1 * down2 );
			double corrCoef = ( 0 == temp9 ? 0.0d : Math.Pow( up1 / temp9, 2 ) );

			analyzedSeriesData.mStandardErrors[ 0 ] = corrCoef;
			analyzedSeriesData.mStandardErrors[ 1 ] = sumx;
			return analyzedSeriesData;
		}

		// -------------------
		// 감쇠진동 분석
		// -------------------
		private static SeriesData_Oscillationn analyze_oscillation( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName )
		{
			// Fits a damped oscillation from its peaks. A scan of consecutive triples records
			// peaks and troughs with their x positions, and the mean peak spacing gives QV. The
			// midline PV comes from peak and trough midpoints. The staged exponential fit used by
			// the exponential curves is then run on the peak heights to get the decay rate. The
			// result gets nn, QV, wi and ws, and RMSE against y is stored last; at least ten
			// completed peaks are needed.
			int ndata = endIndex - startIndex + 1;
			if( ndata < 3 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 3 );
			}

			double[] dataInAy = new double[ ndata ];
			double[] dataInAx = new double[ ndata ];

			IEnumerator<double> xDataIter = xData.iterator( startIndex, ndata );
			IEnumerator<double> yDataIter = yData.iterator( startIndex, ndata );

			int i = 0;
			while( xDataIter.MoveNext() && yDataIter.MoveNext() )
			{
				dataInAx[ i ] = xDataIter.Current;
				dataInAy[ i ] = yDataIter.Current;
				i++;
			}

			int ncount = 0;
			bool bSwitch1 = false;
			bool bSwitch2 = false;

			double posVal1, posVal2, posVal3;
			posVal1 = posVal2 = posVal3 = 0.0;

			double[] pp = new double[ 100 ];
			double[] qp = new double[ 100 ];
			double[] newtempP = new double[ 100 ];
			double[] newtempQ = new double[ 100 ];

			int nTime1 = 0;
			int nTime2 = 0;

			// A rising triple overwrites the current peak slot with y[i+2] and x[i+1], so the slot
			// keeps the last rising step before the turn; the first falling triple after it
			// advances nTime1. Troughs fill qp/newtempQ the mirrored way, and flat or turning
			// triples are ignored. For y = 0, 1, 2, 3, 2, 1, pp[0] = 3 at x[2], then 3, 2, 1
			// advances nTime1 to 1.
			for( i = 0; i < ndata - 3; i++ )
			{
				posVal1 = dataInAy[ i ];
				posVal2 = dataInAy[ i + 1 ];
				posVal3 = dataInAy[ i + 2 ];

				// 증가
				// 이전에 피크가 있었는지를 체크해서 이전 피크가 있었으면, count를 하나 올림.
				if( ( posVal1 < posVal2 ) && ( posVal2 < posVal3 ) )
				{
					posVal1 = dataInAx[ i + 1 ];

					// Recording stops once either counter reaches 100, the size of the buffers.
					if( nTime1 < 100 && nTime2 < 100 )
					{
						pp[ nTime1 ] = posVal3;
						newtempP[ nTime1 ] = posVal1;

						if( bSwitch2 )
						{
							nTime2++;
							bSwitch2 = false;
						}

						bSwitch1 = true;
					}
				}
				// 감소
				else if( ( posVal1 > posVal2 ) && ( posVal2 > posVal3 ) )
				{
					posVal1 = dataInAx[ i + 1 ];

					if( nTime1 < 100 && nTime2 < 100 )
					{
						qp[ nTime2 ] = posVal3;
						newtempQ[ nTime2 ] = posVal1;

						if( bSwitch1 )
						{
							nTime1++;
							bSwitch1 = false;
						}

						bSwitch2 = true;
					}
				}

				ncount = nTime1;
			}

			// ncount counts only completed peaks; fewer than ten throws code 1 with the shortfall,
			// e.g. seven peaks report 3.
			if( ncount < 10 )
			{
				throw new InvalidAnalyzeDataSourceException( 1, 10 - ncount );
			}

			int ss;
			double D_X = 0.1d;
			double D_M1, avg, SQ_WM, QV, PV;
			D_M1 = avg = SQ_WM = QV = 0.0;

			// avg is the mean absolute spacing between successive peak x values from peak 1 on;
			// only spacings within D_X = 0.1 of that mean add 1/spacing to QV. Spacings 2.0, 2.0,
			// 2.2 average about 2.067, the first two qualify, and QV = 0.5.
			for( ss = 1; ss <= ncount - 2; ss++ )
			{
				avg += ( double )Math.Abs( newtempP[ ss + 1 ] - newtempP[ ss ] );
				SQ_WM++;
			}

			avg = avg / SQ_WM;
			SQ_WM = 0.0;

			for( ss = 1; ss <= ncount - 2; ss++ )
			{
				D_M1 = ( double )Math.Abs( ( double )Math.Abs( newtempP[ ss + 1 ] - newtempP[ ss ] ) - avg );

				if( D_M1 < D_X )
				{
					QV += 1.0d / ( double )Math.Abs( newtempP[ ss + 1 ] - newtempP[ ss ] );
					SQ_WM++;
				}
			}

			// If no spacing lies within 0.1 of the mean, SQ_WM is 0 and the division makes QV NaN.
			QV = QV / SQ_WM;
			PV = 0.0;
			SQ_WM = 0.0;

			// PV averages the midpoints qp + (pp − qp)/2 of peaks and troughs at indices 1 to
			// ncount − 3. Peaks are then shifted down by PV, and their x by the first peak's x, so
			// the envelope fit starts at the origin.
			for( ss = 1; ss < ncount - 2; ss++ )
			{
				PV = PV + qp[ ss ] + ( pp[ ss ] - qp[ ss ] ) / 2;
				SQ_WM++;
			}

			PV = PV / SQ_WM;

			double firstVal = newtempP[ 0 ];

			for( ss = 0; ss < ncount; ss++ )
			{
				pp[ ss ] -= PV;
				newtempP[ ss ] -= firstVal;
			}

			double T_P, P_D, T_Q, Q_D, Total_M, TOtal_N, Total_M1, Total_M2;
			T_P = P_D = T_Q = Q_D = Total_M = TOtal_N = Total_M1 = Total_M2 = 0.0;

			SQ_WM = 0.0;

			// Same three stages as the exponential fits, on the shifted peaks: a rate from
			// secant-slope ratios, an amplitude average, then a weighted log-linear fit whose
			// slope ends in T_P and whose intercept's exponential ends in T_Q.
			for( ss = 1; ss < ncount - 4; ss++ )
			{
				P_D = ( pp[ ss + 4 ] - pp[ ss + 2 ] ) / ( newtempP[ ss + 4 ] - newtempP[ ss + 2 ] );
				Q_D = ( pp[ ss + 2 ] - pp[ ss ] ) / ( newtempP[ ss + 2 ] - newtempP[ ss ] );

				if( Q_D != 0 )
				{
					Total_M = P_D / Q_D;
					if( Total_M > 0 )
					{
						T_P += 2.0d * ( double )Math.Log( Total_M ) / ( newtempP[ ss + 4 ] - newtempP[ ss ] );
						SQ_WM++;
					}
				}
			}

			T_P = SQ_WM > 0 ? T_P / SQ_WM : 0;
			T_Q = 0.0;
			Q_D = 0.0;
			Total_M = 0.0;
			SQ_WM = 0.0;

			for( ss = 1; ss < ncount - 2; ss++ )
			{
				Q_D = ( double )Math.Exp( T_P * newtempP[ ss + 1 ] ) - ( double )Math.Exp( T_P * newtempP[ ss ] );
				if( Q_D != 0.0 )
				{
					T_Q += ( pp[ ss + 1 ] - pp[ ss ] ) / Q_D;
					SQ_WM++;
				}
			}

			T_Q = SQ_WM > 0 ? T_Q / SQ_WM : 0;
			Total_M1 = pp[ 0 ] - T_Q;
			Total_M = 0.0;
			T_P = 0.0;
			T_Q = 0.0;
			P_D = 0.0;
			Q_D = 0.0;
			SQ_WM = 0.0;

			for( ss = 1; ss < ncount - 2; ss++ )
			{
				P_D = pp[ ss ] - Total_M1;
				if( P_D > 0 )
				{
					Total_M += ( double )Math.Pow( newtempP[ ss ], 2 ) * P_D;
					T_P += P_D * ( double )Math.Log( P_D );
					T_Q += newtempP[ ss ] * P_D;
					Q_D += P_D;
					TOtal_N += newtempP[ ss ] * P_D * ( double )Math.Log( P_D );
					SQ_WM++;
				}
			}

			// A zero determinant, e.g. when no shifted peak lies above the offset and all sums
			// stay 0, throws code 2 instead of dividing.
			double temp_t = Q_D * Total_M - ( double )Math.Pow( T_Q, 2 );
			if( 0 == temp_t )
			{
				throw new InvalidAnalyzeDataSourceException( 2 );
			}

			Total_M1 = ( Total_M * T_P - T_Q * TOtal_N ) / temp_t;
			Total_M2 = ( Q_D * TOtal_N - T_Q * T_P ) / temp_t;

			T_P = Total_M2;
			T_Q = ( double )Math.Exp( Total_M1 );
			Total_M1 = pp[ 0 ] - T_Q;

			const double ra_dian = 6.283184;
			// wi is the negated decay rate, ws is QV multiplied by ra_dian, and nn is sqrt(wi² +
			// ws²) divided by ra_dian; z1 is 0 for every fit.
			double wi = -T_P;
			double ws = ra_dian * QV;
			double wa = ( double )Math.Sqrt( ( double )Math.Pow( wi, 2 ) + ( double )Math.Pow( ws, 2 ) );
			double nn = wa / ra_dian;

			double z1 = 0.0;
			double s1 = ws;

			SeriesData_Oscillationn analyzedSeriesData = new SeriesData_Oscillationn( xData, startIndex, endIndex, yData.mUnitInfo, yData.mDigit,
																					  analyzeDataTitle, analyzeUnitName, nn, QV, yData.getAutoRangeMargin(), wi, s1, z1 );

			// ================= 계산해서 넣어야 하는 추가 항목들
			double rms = 0.0;

			// Only RMSE, divided by n, is computed for this fit and stored in mRmse.
			yDataIter = yData.iterator( startIndex, ndata );
			IEnumerator<double> analyzedSeriesDataIter = analyzedSeriesData.iterator( startIndex, ndata );

			double temp;
			while( yDataIter.MoveNext() && analyzedSeriesDataIter.MoveNext() )
			{
				temp = yDataIter.Current - analyzedSeriesDataIter.Current;
				rms += temp * temp;
			}

			analyzedSeriesData.mRmse = ( double )Math.Sqrt( rms / ndata );

			return analyzedSeriesData;
		}

		// --------------
		// 데이타 변환
		// --------------
		private static AnalyzedSeriesData analyze_dataconversion_x( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, double[] analyzeParam )
		{
			// analyzed인 경우도 xValue 는 기존것 그대로 넘겨주기 때문에..
			double convA = analyzeParam[ 0 ];
			// Maps every x value of the whole series, from index 0 rather than the range, to
			// analyzeParam[0]·x^analyzeParam[1] + analyzeParam[2]; with 2, 2, 1 an x of 3 becomes
			// 19. The result keeps x's unit, digits and margin.
			double convB = analyzeParam[ 1 ];
			double convK = analyzeParam[ 2 ];

			// convB % 1.0 is 0 only for whole exponents (2.0 gives true, 2.5 false), and only then
			// may negative bases pass, since Math.Pow of a negative base with a fractional
			// exponent is NaN.
			bool bIntNumber = 0 == convB % 1.0;

			AnalyzedSeriesData analyzedSeriesData = new AnalyzedSeriesData( startIndex, endIndex,
																			xData.mUnitInfo, xData.mDigit, analyzeDataTitle, analyzeUnitName, false, xData.getAutoRangeMargin(), ANALYZE_TYPE.DATACONVERSION_X );

			double value=0, value_x=0;
			IEnumerator<double> xDataIter = xData.iterator( 0, xData.getCount() );

			while( xDataIter.MoveNext())
			{
				value_x = xDataIter.Current;
				// Zero is replaced by 1.0E-10 for every exponent, so with 2, 2, 1 a zero x gives
				// about 1, and with exponent −1 it gives 1.0E10 times convA.
				if( 0 == value_x )
				{
					value_x = 1.0E-10;
				}
				else if( 0 > value_x && !bIntNumber )
				{
					throw new InvalidAnalyzeDataSourceException( 5 );
				}

				value = convA * ( double )Math.Pow( value_x, convB ) + convK;

				analyzedSeriesData.push_back( value );
			}

			return analyzedSeriesData;
		}

		private static AnalyzedSeriesData analyze_dataconversion_y( AbstractSeriesData xData, AbstractSeriesData yData, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, double[] analyzeParam )
		{
			// analyzed인 경우도 xValue 는 기존것 그대로 넘겨주기 때문에..
			double convA = analyzeParam[ 0 ];
			// Applies the same power formula as the X conversion to every y value from index 0,
			// keeping y's unit, digits and margin; startIndex and endIndex only reach the
			// constructor.
			double convB = analyzeParam[ 1 ];
			double convK = analyzeParam[ 2 ];

			bool bIntNumber = 0 == convB % 1.0;

			AnalyzedSeriesData analyzedSeriesData = new AnalyzedSeriesData( startIndex, endIndex,
																			yData.mUnitInfo, yData.mDigit, analyzeDataTitle, analyzeUnitName, false, yData.getAutoRangeMargin(), ANALYZE_TYPE.DATACONVERSION_Y );

			double value=0, value_y=0;

			IEnumerator<double> yDataIter = yData.iterator( 0, yData.getCount() );

			while( yDataIter.MoveNext())
			{
				value_y = yDataIter.Current;
				// Zero y becomes 1.0E-10 before the power, and negative y with a fractional
				// exponent throws code 5.
				if( 0 == value_y )
				{
					value_y = 1.0E-10;
				}
				else if( 0 > value_y && !bIntNumber )
				{
					throw new InvalidAnalyzeDataSourceException( 5 );
				}

				value = convA * ( double )Math.Pow( value_y, convB ) + convK;

				analyzedSeriesData.push_back( value );
			}

			return analyzedSeriesData;
		}


		/// <summary>
		/// Combines two y series point by point with the subtype's arithmetic, from index 0. The
		/// checks run in order: a missing second series gives code 8, then both x series must be
		/// SeriesDataAutoIncr (code 6), then mergeable (code 7). The result keeps the first series'
		/// unit, digits and margin.
		/// </summary>
		private static AnalyzedSeriesData analyze_dataconversion_y_other( AbstractSeriesData xData_1, AbstractSeriesData yData_1, AbstractSeriesData xData_2, AbstractSeriesData yData_2, int startIndex, int endIndex, string analyzeDataTitle, string analyzeUnitName, ANALYZE_CONVERSION_TYPE subType )
		{
			if( xData_2 == null || yData_2 == null )
			{
				throw new InvalidAnalyzeDataSourceException( 8 );
			}
			else if( ! ( xData_1 is SeriesDataAutoIncr ) || ! ( xData_2 is SeriesDataAutoIncr ) )
			{
				throw new InvalidAnalyzeDataSourceException( 6 );
			}
			else if( false == xData_1.canMerge( xData_2 ) )
			{
				throw new InvalidAnalyzeDataSourceException( 7 );
			}

			AnalyzedSeriesData analyzedSeriesData = new AnalyzedSeriesData( startIndex, endIndex,
																			yData_1.mUnitInfo, yData_1.mDigit, analyzeDataTitle, analyzeUnitName, false, yData_1.getAutoRangeMargin(), ANALYZE_TYPE.DATACONVERSION_Y );

			// ncount is the shorter length, so the result ends with the shorter series; the
			// fallback values for a missing second value apply only if yDataIter_2 ends before
			// yDataIter_1.
			int ncount = Math.Min( yData_1.getCount(), yData_2.getCount() );

			IEnumerator<double> yDataIter_1 = yData_1.iterator( 0, ncount );
			IEnumerator<double> yDataIter_2 = yData_2.iterator( 0, ncount );

			double yVal1, yVal2;

			switch( subType )
			{
				case ANALYZE_CONVERSION_TYPE.Sum :
					while( yDataIter_1.MoveNext() )
					{
						yVal1 = yDataIter_1.Current;
						if( yDataIter_2.MoveNext() )
						{
							yVal2 = yDataIter_2.Current;
						}
						else
						{
							yVal2 = 0;
						}

						analyzedSeriesData.push_back( yVal1 + yVal2 );                                                        
					}
					break;
				case ANALYZE_CONVERSION_TYPE.Minus :
					while( yDataIter_1.MoveNext() )
					{
						yVal1 = yDataIter_1.Current;
						if( yDataIter_2.MoveNext() )
						{
							yVal2 = yDataIter_2.Current;
						}
						else
						{
							yVal2 = 0;
						}

						analyzedSeriesData.push_back( yVal1 - yVal2 );                                                        
					}
					break;
				// A missing second value multiplies by 0.
				case ANALYZE_CONVERSION_TYPE.Multi :
					while( yDataIter_1.MoveNext() )
					{
						yVal1 = yDataIter_1.Current;
						if( yDataIter_2.MoveNext() )
						{
							yVal2 = yDataIter_2.Current;
						}
						else
						{
							yVal2 = 0;
						}

						analyzedSeriesData.push_back( yVal1 * yVal2 );                                                        
					}
					break;
				// A zero or missing divisor is replaced by 1.0E-10, so 5 divided by 0 yields
				// 5.0E10 instead of an infinity.
				case ANALYZE_CONVERSION_TYPE.Divide :
					while( yDataIter_1.MoveNext() )
					{
						yVal1 = yDataIter_1.Current;
						if( yDataIter_2.MoveNext() )
						{
							yVal2 = yDataIter_2.Current;
							if( 0 == yVal2 )
							{
								yVal2 = 1.0E-10;
							}
						}
						else
						{
							yVal2 = 1.0E-10;
						}

						analyzedSeriesData.push_back( yVal1 / yVal2 );
					}
					break;
			}

			return analyzedSeriesData;
		}
	}
}

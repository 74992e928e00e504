/*
 * Turns an LED module description into its irregular form. It works on a clone, copies the
 * data-group sequence, and builds one chip-count pair per data group. It then creates a
 * placeholder point record for every combination of data group, scan and table position. Those
 * records are filled from the point table and the scan-line order. The point table is read as X,Y
 * byte pairs, and the pair (255,255) marks a virtual point that is skipped. Each real point of the
 * first scan is spread over all scans by one of three routines, and the result is regrouped into
 * one list per scan before being written into the records.
 */
namespace PDLayer.ModuleInfo
{
    using Nova.DMLayer.Common;
    using Nova.DMLayer.Object;
    using Nova.DMLayer.Object.Module;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds only static helpers and two constants, so no state is shared between calls.
    /// </summary>
    public class ModuleUtil
    {
        /// <summary>
        /// Placeholder X given to every new point record in setIrregularPointInfoArray; a record
        /// that is never matched while filling keeps this value.
        /// </summary>
        public const int VIRTUAL_POINT_X = -1;

        /// <summary>
        /// Placeholder Y paired with VIRTUAL_POINT_X; both stay -1 on records for which no point
        /// from the table was written.
        /// </summary>
        public const int VIRTUAL_POINT_Y = -1;

        /// <summary>
        /// 将规则模块转换为异形模块
        /// </summary>
        /// <param name="moduleProperty"></param>
        /// <returns></returns>
        public static LEDModuleObject ConvertRegularModuleToIrRegularModule(LEDModuleObject moduleProperty)
        {
            // Already-irregular path: with IsIrRegular equal to 1 and a non-empty point array, the
            // clone keeps its existing point records and only the data-group chip-count pairs and
            // ChipNumber are rebuilt.
            if (moduleProperty.IsIrRegular == 1 && moduleProperty.IrregularPointInfoArray != null
                && moduleProperty.IrregularPointInfoArray.Length > 0)
            {
                // All edits go to the object returned by Clone, and that object is what the method
                // returns.
                LEDModuleObject module = moduleProperty.Clone();
                byte[] bDataGroupArr = parseDataGroup(module);
                setDataGroupDriverChipNumPairArray(module, bDataGroupArr);
                module.Status = ModuleStatusType.Ok;
                module.ModifyTime = DateTime.Now;
                return module;
            }
            else
            {
                // Regular path. The order matters: the data groups are parsed first because both
                // the pair count and the record count depend on their number. The records must
                // exist before updateIrregularPointInfoArray runs, since it only writes to records
                // it finds by lookup.
                LEDModuleObject module = moduleProperty.Clone();

                // 定义为异形模块
                module.IsIrRegular = 1;

                //解析数据组
                byte[] bDataGroupArr = parseDataGroup(module);

                //设置芯片数信息
                setDataGroupDriverChipNumPairArray(module, bDataGroupArr);

                //设置异形点信息
                setIrregularPointInfoArray(module, bDataGroupArr.Length);

                //解析数据组点的分布
                List<List<Point>> scanPointsList = getDataGroupPointDirtributeRegular(module);

                //更新异形点信息
                updateIrregularPointInfoArray(module, bDataGroupArr, scanPointsList);

                //更新状态
                updateModuelStatus(module);

                //更新修改时间
                UpdateModifyTime(module);

                // Whatever updateModuelStatus chose is replaced here, so both paths hand back a
                // module with Status Ok and a fresh ModifyTime.
                module.Status = ModuleStatusType.Ok;
                module.ModifyTime = DateTime.Now;
                return module;
            }

        }

        /// <summary>
        /// Stamps the local current time; a null module is ignored.
        /// </summary>
        private static void UpdateModifyTime(LEDModuleObject moduleProperty)
        {
            if (moduleProperty == null)
            {
                return;
            }
            moduleProperty.ModifyTime = DateTime.Now;
        }

        /// <summary>
        /// Decides between NoIrPoint and Ok by searching the records for a coordinate equal to the
        /// ModuleDrawConstant invalid markers; a null module is ignored.
        /// </summary>
        private static void updateModuelStatus(LEDModuleObject moduleProperty)
        {
            if (moduleProperty == null)
            {
                return;
            }
            //没有设置异形点，模块状态设置为未设置异形点
            if (moduleProperty.IrregularPointInfoArray == null || moduleProperty.IrregularPointInfoArray.Length == 0)
            {
                moduleProperty.Status = ModuleStatusType.NoIrPoint;
            }

            //查找X或Y为-5的点
            int index = moduleProperty.IrregularPointInfoArray.ToList().FindIndex(item => item.X == ModuleDrawConstant.INVALID_POINT_X || item.Y == ModuleDrawConstant.INVALID_POINT_Y);

            //查找到值为-5，代表未设置异形点状态
            //否则模块状态正常
            if (index >= 0)
            {
                moduleProperty.Status = ModuleStatusType.NoIrPoint;
            }
            else
            {
                moduleProperty.Status = ModuleStatusType.Ok;
            }
        }

        //解析数据组
        private static byte[] parseDataGroup(LEDModuleObject moduleProperty)
        {
            // Copies the first DataGroup bytes of DataGroupSequence, clamped to the sequence
            // length; for example DataGroup 4 with a 3-byte sequence yields 3 bytes.
            int nDataGroup = moduleProperty.DataGroup;
            if (nDataGroup > moduleProperty.DataGroupSequence.Length)
            {
                nDataGroup = moduleProperty.DataGroupSequence.Length;
            }
            byte[] bDataGroupArr = new byte[nDataGroup];
            for (int i = 0; i < nDataGroup; i++)
            {
                bDataGroupArr[i] = moduleProperty.DataGroupSequence[i];
            }
            return bDataGroupArr;
        }

        //设置芯片数信息
        private static void setDataGroupDriverChipNumPairArray(LEDModuleObject moduleProperty, byte[] bDataGroupArr)
        {
            // One pair per parsed data group, each carrying the group byte and the same chip
            // count.
            moduleProperty.DataGroupDriverChipNumPairArray = new DataGroupDriverChipNumPair[bDataGroupArr.Length];
            // The cast to byte truncates in C#'s default unchecked context, so a count of 300 is
            // stored as 44.
            moduleProperty.ChipNumber = (byte)getChipNumPerDataGroup(moduleProperty);
            for (int i = 0; i < bDataGroupArr.Length; i++)
            {
                DataGroupDriverChipNumPair driverChipNumPair = new DataGroupDriverChipNumPair();
                driverChipNumPair.DataGroup = bDataGroupArr[i];
                // The count is recomputed for every group rather than reused, so for XM driver
                // chips OneChipDriverPointNumber is rewritten on each call with the same value.
                driverChipNumPair.DriverChipNum = getChipNumPerDataGroup(moduleProperty);
                moduleProperty.DataGroupDriverChipNumPairArray[i] = driverChipNumPair;
            }
        }

        //获取每组数据组的芯片数
        private static int getChipNumPerDataGroup(LEDModuleObject moduleProperty)
        {
            // A null module or an empty point table counts as one chip.
            if (moduleProperty == null || moduleProperty.TotalPointInTable <= 0)
            {
                return 1;
            }
            int chipIdxOfWholeMod = 0;
            byte chipIdx = 0;
            // ConvertGroupChipId fills chipIdxOfWholeMod through ref, and the channel count looked
            // up from it is the per-chip divisor used by the general formula and by the 5638
            // cases.
            Nova.DMLayer.Common.ModuleChipType.ConvertGroupChipId(moduleProperty.DriverChipType, moduleProperty.DriverTypePro, ref chipIdxOfWholeMod, ref chipIdx);
            int iChipChannel = ModuleHelper.GetChipChannelCnt(chipIdxOfWholeMod);


            // For these three chip types the DriverChipDesc string selects the divisor, and every
            // path inside this block returns.
            if (moduleProperty.DriverChipType == ModuleChipType.Chip_5638 || moduleProperty.DriverChipType == ModuleChipType.Chip_5638_AS
                      || moduleProperty.DriverChipType == ModuleChipType.Chip_5639)
            {
                //5638是3合1的异形模块
                if (moduleProperty.DriverChipDesc != null && moduleProperty.DriverChipDesc == "5639_3IN1_XM")
                {
                    // Ceiling division by 168. With 200 table points, 200 / 168 = 1 and the
                    // remainder 32 is above 0, so 2 chips; with 336 points the result is exactly
                    // 2.
                    return moduleProperty.TotalPointInTable / 168 + (moduleProperty.TotalPointInTable % 168 > 0 ? 1 : 0);
                }
                else if (moduleProperty.DriverChipDesc != null && moduleProperty.DriverChipDesc == "5639_3IN1_HX" || moduleProperty.DriverChipDesc == "5639_3IN1_XM")
                {
                    return moduleProperty.TotalPointInTable / 168 + (moduleProperty.TotalPointInTable % 168 > 0 ? 1 : 0);
                }
                else
                {
                    // Without either description, the two 5638 types divide by the chip's channel
                    // count and 5639 by 148, both rounding up. For example, 16 channels and 40
                    // points give 40 / 16 = 2 plus 1 for the remainder 8, so 3 chips.
                    switch (moduleProperty.DriverChipType)
                    {
                        case ModuleChipType.Chip_5638:
                        case ModuleChipType.Chip_5638_AS:
                            return moduleProperty.TotalPointInTable / iChipChannel + (moduleProperty.TotalPointInTable % iChipChannel > 0 ? 1 : 0);
                        case ModuleChipType.Chip_5639:
                            return moduleProperty.TotalPointInTable / 148 + (moduleProperty.TotalPointInTable % 148 > 0 ? 1 : 0);
                    }
                }
            }

            // Reached only by chip types outside the 5638/5639 block. XM driver chips count as a
            // single chip that drives every pixel, and PixelCols * PixelRows is cast to ushort,
            // which wraps above 65535.
            if (Commom.Helper.ChipHelper.IsXMDriverChip(moduleProperty.DriverChipType))
            {
                moduleProperty.OneChipDriverPointNumber = (ushort)(moduleProperty.PixelCols * moduleProperty.PixelRows);
                return 1;
            }

            // General case: points per chip channel, rounded up. This relies on GetChipChannelCnt
            // giving a positive count, since a zero divisor throws DivideByZeroException.
            return moduleProperty.TotalPointInTable / iChipChannel + (moduleProperty.TotalPointInTable % iChipChannel > 0 ? 1 : 0);
        }

        //设置异形点信息
        private static void setIrregularPointInfoArray(LEDModuleObject moduleProperty, int nDataGroup)
        {
            // Creates nDataGroup × scan count × TotalPointInTable records, ordered by group, then
            // scan, then position, with DataGroup numbered 0..nDataGroup-1. For example, 2 groups,
            // 4 scans and 8 positions give 64 records.
            List<IrregularModulePointInfo> pointInfoList = new List<IrregularModulePointInfo>();
            // The numeric value of the ScanType enum is used directly as the number of scans.
            int nScanNum = (int)moduleProperty.ScanType;
            for (int i = 0; i < nDataGroup; i++)
            {
                for (int j = 0; j < nScanNum; j++)
                {
                    for (int k = 0; k < moduleProperty.TotalPointInTable; k++)
                    {
                        IrregularModulePointInfo item = new IrregularModulePointInfo();
                        item.DataGroup = i;
                        item.ScanNo = j;
                        item.Position = k;
                        item.X = VIRTUAL_POINT_X;
                        item.Y = VIRTUAL_POINT_Y;
                        pointInfoList.Add(item);
                    }
                }
            }
            // Replaces any existing point array; the new array holds clones of the records built
            // above, in the same order.
            moduleProperty.IrregularPointInfoArray = new IrregularModulePointInfo[pointInfoList.Count];
            for (int i = 0; i < moduleProperty.IrregularPointInfoArray.Length; i++)
            {
                moduleProperty.IrregularPointInfoArray[i] = pointInfoList[i].Clone();
            }
        }

        //解析数据组点的分布
        private static List<List<Point>> getDataGroupPointDirtributeRegular(LEDModuleObject moduleProperty)
        {
            // Builds one list per scan, where entry n of list s is the location driven in scan s
            // by the n-th real point of the point table.
            List<List<Point>> scanPointsList = new List<List<Point>>();

            //点总数
            int nPointTotalCnt = moduleProperty.TotalPointInTable;
            //模组第一扫
            List<Point> firstScanPointsList = new List<Point>();

            //逐行逐列返回点的分布
            for (int i = 0; i < moduleProperty.PointTableData.Length; i += 2)
            {
                // PointTableData holds X then Y for each table position, so index i and i+1 form
                // one pair; skipping (255,255) leaves firstScanPointsList with real points only,
                // in table order.
                Point p = new Point();
                p.X = moduleProperty.PointTableData[i];
                p.Y = moduleProperty.PointTableData[i + 1];

                //(255,255)点为虚拟点
                if (p.X == 255 && p.Y == 255)
                {
                    --nPointTotalCnt;
                    continue;
                }
                firstScanPointsList.Add(p);
            }

            // With no real points an empty result is returned, which updateIrregularPointInfoArray
            // treats as zero scans, so every record keeps its placeholder.
            if (firstScanPointsList.Count == 0)
            {
                return scanPointsList;
            }

            //计算第一个实际点同扫的点
            List<Point> pointsPerScan = getPointsPerScan(moduleProperty, firstScanPointsList[0]);

            // The spread of the first real point fixes how many per-scan lists exist; a null
            // spread means the chosen routine failed, and the empty result leaves the records
            // unfilled.
            if (pointsPerScan == null)
            {
                return scanPointsList;
            }

            //将扫描线按行加入扫描列表
            scanPointsList = new List<List<Point>>();
            // One empty list per scan before the real points are distributed.
            for (int i = 0; i < pointsPerScan.Count; i++)
            {
                scanPointsList.Add(new List<Point>());
            }

            for (int i = 0; i < firstScanPointsList.Count; i++)
            {
                // Each real point is spread independently, and its j-th spread point goes to list
                // j. For example, a first-scan point (3,0) spread Left2Right with offsets 0,1,2,3
                // puts (3,0),(3,1),(3,2),(3,3) into lists 0 to 3. A point whose spread fails is
                // left out of every list.
                List<Point> pointsPerScanTmp = getPointsPerScan(moduleProperty, firstScanPointsList[i]);
                if (pointsPerScanTmp == null)
                {
                    continue;
                }

                //将扫描线按行加入扫描列表
                for (int j = 0; j < pointsPerScanTmp.Count; j++)
                {
                    scanPointsList[j].Add(pointsPerScanTmp[j]);
                }
            }

            return scanPointsList;
        }

        //计算第一个实际点同扫的点
        private static List<Point> getPointsPerScan(LEDModuleObject moduleProperty, Point point)
        {
            // Chooses the spreading routine. Chip_LS9960 uses the overload with the SC660 flag and
            // passes ScanABCDCode as its line list. Other chips use the newer routine when
            // NewScanABCDCode is valid for the scan type and decoding is not Weaving; the rest use
            // the older one. The bool results are ignored here, so failure is seen only as a null
            // list.
            List<Point> pointsPerScan = null;
            if (moduleProperty.DriverChipType == ModuleChipType.Chip_LS9960)
            {
                caculateNthPointPerScanRegular(moduleProperty, out pointsPerScan, point, true, moduleProperty.ScanABCDCode);
            }
            else
            {
                if (ModuleHelper.CheckMouduleInfoValid(moduleProperty.NewScanABCDCode, moduleProperty.ScanType) && moduleProperty.DecType != ModuleDecodeType.Weaving)
                {
                    newCaculateNthPointPerScanRegular(moduleProperty, point, out pointsPerScan);
                }
                else
                {
                    caculateNthPointPerScanRegular(moduleProperty, point, out pointsPerScan);
                }
            }
            return pointsPerScan;
        }

        //计算第一个实际点同扫的点(如果为异形屏，需修改ScanABCDCode，保证和规则屏逻辑一致)
        private static bool newCaculateNthPointPerScanRegular(LEDModuleObject ledModule, Point firstScanNthPoint, out List<Point> nthPointPerScanList)
        {
            // Returns the locations driven in each scan by the same table position as
            // firstScanNthPoint, using NewScanABCDCode; the out list stays null whenever false is
            // returned.
            nthPointPerScanList = null;
            if (ledModule == null)
            {
                return false;
            }

            if (ledModule.PointTableData == null)
            {
                return false;
            }

            // 查知道扫线顺序
            List<byte[]> linesList = new List<byte[]>();
            // Up to 128 scans, offsets come from a known scan-line table matched against
            // NewScanABCDCode; above that, scans are assumed to step one line apart.
            int realScanNum = (int)ledModule.ScanType;
            if (realScanNum <= 128)
            {
                ModuleHelper.GetModuleScanLineList(ref linesList);

                byte[] linesds = null;
                int logicalScanNum = ModuleHelper.RealScanModeToLogical((int)ledModule.ScanType);
                for (int i = 0; i < linesList.Count; ++i)
                {
                    // A candidate table must be as long as the logical scan count or as
                    // NewScanABCDCode. It is accepted only if each of the first logicalScanNum
                    // code entries occurs somewhere in it, and the first accepted table wins.
                    if (linesList[i].Length == logicalScanNum || linesList[i].Length == ledModule.NewScanABCDCode.Length)
                    {
                        byte[] lines = linesList[i];
                        bool b;
                        bool tmp = true;
                        for (int j = 0; j < logicalScanNum; ++j)
                        {
                            b = false;
                            for (int k = 0; k < lines.Length; ++k)
                            {
                                if (lines[k] == ledModule.NewScanABCDCode[j])
                                {
                                    b = true;
                                    break;
                                }
                            }
                            if (!b)
                            {
                                tmp = false;
                                break;
                            }
                        }

                        //找到合适的扫线方式
                        if (tmp)
                        {
                            linesds = linesList[i];
                            break;
                        }
                    }
                }

                // No table accepted the code, so the scan order cannot be derived and nothing is
                // produced.
                if (linesds == null)
                {
                    return false;
                }
                if (ledModule.PointTableData == null || ledModule.PointTableData.Length < 1)
                {
                    return false;
                }

                // For each line of the matched table, in table order, the offset is its index j in
                // NewScanABCDCode minus lineBias, and the first line is forced to 0. With lineBias
                // 0, table {0,1,2,3} and code {0,2,1,3}, the offsets are 0, 2, 1, 3. Lines absent
                // from the code are skipped without advancing nCnt.
                int[] linesdsSeq = new int[linesds.Length];
                // 偏移
                int lineBias = ModuleHelper.GetLineBias(true, ledModule.NewScanABCDCode, logicalScanNum);
                int nCnt = 0;
                for (int i = 0; i < linesds.Length; ++i)
                {
                    for (int j = 0; j < logicalScanNum; ++j)
                    {
                        if (linesds[i] == ledModule.NewScanABCDCode[j])
                        {
                            /* 只计算扫描线与固件中模组扫描线差距*/
                            if (i == 0)
                            {
                                linesdsSeq[nCnt++] = 0;
                            }
                            else
                            {
                                linesdsSeq[nCnt++] = j - lineBias;
                            }
                            break;
                        }
                    }
                }
                // The first scan keeps the given point. Each later scan shifts it by its offset
                // along Y for Left2Right data and along X otherwise, so from (5,0) the offsets
                // above give (5,0),(5,2),(5,1),(5,3).
                nthPointPerScanList = new List<Point>();
                nthPointPerScanList.Add(firstScanNthPoint);
                for (int i = 1; i < logicalScanNum; ++i)
                {
                    Point p = new Point();
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + linesdsSeq[i]);
                    }
                    else
                    {
                        p = new Point(firstScanNthPoint.X + linesdsSeq[i], firstScanNthPoint.Y);
                    }
                    nthPointPerScanList.Add(p);
                }
            }
            else
            {
                // Many-scan case without a table. Entry i is the point moved i lines back when
                // ScanABCDCode reads as Parallel, and i lines forward otherwise, along Y for
                // Left2Right and X for other directions. For example, Parallel Left2Right from
                // (2,10) gives (2,10),(2,9),(2,8) and so on.
                nthPointPerScanList = new List<Point>();
                if (ModuleHelper.GetScanSequenceType(ledModule.ScanABCDCode) == ModuleScanSequenceType.Parallel)
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y - i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X - i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
                else
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X + i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
            }
            return true;
        }

        //计算第一个实际点同扫的点
        private static bool caculateNthPointPerScanRegular(LEDModuleObject ledModule, Point firstScanNthPoint, out List<Point> nthPointPerScanList)
        {
            // Older form of the routine above. It matches ScanABCDCode against the inherent
            // scan-line tables, uses a 16-scan threshold, and calls the GetLineBias overload
            // without the leading flag.
            nthPointPerScanList = null;
            if (ledModule == null)
            {
                return false;
            }

            if (ledModule.PointTableData == null)
            {
                return false;
            }

            // 查知道扫线顺序
            List<byte[]> linesList = new List<byte[]>();
            int realScanNum = (int)ledModule.ScanType;
            // Only modules with at most 16 scans go through table matching; above that the fixed
            // one-line stepping below applies.
            if (realScanNum <= 16)
            {
                ModuleHelper.GetInherentScanLineList(ref linesList);

                byte[] linesds = null;
                int logicalScanNum = ModuleHelper.RealScanModeToLogical((int)ledModule.ScanType);
                for (int i = 0; i < linesList.Count; ++i)
                {
                    // Same acceptance rule as the newer routine: matching length and every leading
                    // code entry present, first match wins.
                    if (linesList[i].Length == logicalScanNum || linesList[i].Length == ledModule.ScanABCDCode.Length)
                    {
                        byte[] lines = linesList[i];
                        bool b;
                        bool tmp = true;
                        for (int j = 0; j < logicalScanNum; ++j)
                        {
                            b = false;
                            for (int k = 0; k < lines.Length; ++k)
                            {
                                if (lines[k] == ledModule.ScanABCDCode[j])
                                {
                                    b = true;
                                    break;
                                }
                            }
                            if (!b)
                            {
                                tmp = false;
                                break;
                            }
                        }

                        //找到合适的扫线方式
                        if (tmp)
                        {
                            linesds = linesList[i];
                            break;
                        }
                    }
                }

                if (linesds == null)
                {
                    return false;
                }
                if (ledModule.PointTableData == null || ledModule.PointTableData.Length < 1)
                {
                    return false;
                }

                // Offsets are built as before: line index in ScanABCDCode minus lineBias, with the
                // first line at 0.
                int[] linesdsSeq = new int[linesds.Length];
                // 偏移
                int lineBias = ModuleHelper.GetLineBias(ledModule.ScanABCDCode, logicalScanNum);
                int nCnt = 0;
                for (int i = 0; i < linesds.Length; ++i)
                {
                    for (int j = 0; j < logicalScanNum; ++j)
                    {
                        if (linesds[i] == ledModule.ScanABCDCode[j])
                        {
                            /* 只计算扫描线与固件中模组扫描线差距*/
                            if (i == 0)
                            {
                                linesdsSeq[nCnt++] = 0;
                            }
                            else
                            {
                                linesdsSeq[nCnt++] = j - lineBias;
                            }
                            break;
                        }
                    }
                }
                // Table-matched spread along Y for Left2Right data, along X otherwise.
                nthPointPerScanList = new List<Point>();
                nthPointPerScanList.Add(firstScanNthPoint);
                for (int i = 1; i < logicalScanNum; ++i)
                {
                    Point p = new Point();
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + linesdsSeq[i]);
                    }
                    else
                    {
                        p = new Point(firstScanNthPoint.X + linesdsSeq[i], firstScanNthPoint.Y);
                    }
                    nthPointPerScanList.Add(p);
                }
            }
            else
            {
                // More than 16 scans: one-line steps, backward for a Parallel sequence and forward
                // otherwise.
                nthPointPerScanList = new List<Point>();
                if (ModuleHelper.GetScanSequenceType(ledModule.ScanABCDCode) == ModuleScanSequenceType.Parallel)
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y - i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X - i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
                else
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X + i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
            }
            return true;
        }

        //计算第一个实际点同扫的点
        private static bool caculateNthPointPerScanRegular(LEDModuleObject ledModule, out List<Point> nthPointPerScanList, Point firstScanNthPoint, bool IsSc660, byte[] scanlines)
        {
            // Variant taking an SC660 flag and an explicit scan-line array. At most 16 scans it
            // behaves like the older routine but asks the helpers for non-SC660 tables. Above 16
            // with the flag set, it matches the scanlines argument instead. The remaining case
            // steps one line per scan.
            nthPointPerScanList = null;
            if (ledModule == null)
            {
                return false;
            }

            if (ledModule.PointTableData == null)
            {
                return false;
            }

            // 查知道扫线顺序
            List<byte[]> linesList = new List<byte[]>();
            int realScanNum = (int)ledModule.ScanType;
            // The logical scan count already honours IsSc660 here, while the table list and line
            // bias are requested with false.
            if (realScanNum <= 16)
            {
                ModuleHelper.GetInherentScanLineList(ref linesList, false);

                byte[] linesds = null;
                int logicalScanNum = ModuleHelper.RealScanModeToLogical((int)ledModule.ScanType, IsSc660);
                for (int i = 0; i < linesList.Count; ++i)
                {
                    // The length and membership checks use ScanABCDCode in this branch, not the
                    // scanlines argument.
                    if (linesList[i].Length == logicalScanNum || linesList[i].Length == ledModule.ScanABCDCode.Length)
                    {
                        byte[] lines = linesList[i];
                        bool b;
                        bool tmp = true;
                        for (int j = 0; j < logicalScanNum; ++j)
                        {
                            b = false;
                            for (int k = 0; k < lines.Length; ++k)
                            {
                                if (lines[k] == ledModule.ScanABCDCode[j])
                                {
                                    b = true;
                                    break;
                                }
                            }
                            if (!b)
                            {
                                tmp = false;
                                break;
                            }
                        }

                        //找到合适的扫线方式
                        if (tmp)
                        {
                            linesds = linesList[i];
                            break;
                        }
                    }
                }

                if (linesds == null)
                {
                    return false;
                }
                if (ledModule.PointTableData == null || ledModule.PointTableData.Length < 1)
                {
                    return false;
                }

                int[] linesdsSeq = new int[linesds.Length];
                // 偏移
                int lineBias = ModuleHelper.GetLineBias(ledModule.ScanABCDCode, logicalScanNum, false);
                int nCnt = 0;
                for (int i = 0; i < linesds.Length; ++i)
                {
                    for (int j = 0; j < logicalScanNum; ++j)
                    {
                        if (linesds[i] == ledModule.ScanABCDCode[j])
                        {
                            /* 只计算扫描线与固件中模组扫描线差距*/
                            if (i == 0)
                            {
                                linesdsSeq[nCnt++] = 0;
                            }
                            else
                            {
                                linesdsSeq[nCnt++] = j - lineBias;
                            }
                            break;
                        }
                    }
                }
                nthPointPerScanList = new List<Point>();
                nthPointPerScanList.Add(firstScanNthPoint);
                for (int i = 1; i < logicalScanNum; ++i)
                {
                    Point p = new Point();
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + linesdsSeq[i]);
                    }
                    else
                    {
                        p = new Point(firstScanNthPoint.X + linesdsSeq[i], firstScanNthPoint.Y);
                    }
                    nthPointPerScanList.Add(p);
                }
            }

            else if (IsSc660)
            {
                // More than 16 scans with the flag set: tables for SC660 are fetched, and both the
                // membership test and the offsets use scanlines. getPointsPerScan passes
                // ScanABCDCode as scanlines, so for LS9960 the content compared is the same.
                ModuleHelper.GetInherentScanLineList(ref linesList, IsSc660);

                byte[] linesds = null;
                int logicalScanNum = ModuleHelper.RealScanModeToLogical((int)ledModule.ScanType, IsSc660);
                for (int i = 0; i < linesList.Count; ++i)
                {
                    if (linesList[i].Length == logicalScanNum || linesList[i].Length == scanlines.Length)
                    {
                        byte[] lines = linesList[i];
                        bool b;
                        bool tmp = true;
                        for (int j = 0; j < logicalScanNum; ++j)
                        {
                            b = false;
                            for (int k = 0; k < lines.Length; ++k)
                            {
                                if (lines[k] == scanlines[j])
                                {
                                    b = true;
                                    break;
                                }
                            }
                            if (!b)
                            {
                                tmp = false;
                                break;
                            }
                        }

                        //找到合适的扫线方式
                        if (tmp)
                        {
                            linesds = linesList[i];
                            break;
                        }
                    }
                }

                if (linesds == null)
                {
                    return false;
                }
                if (ledModule.PointTableData == null || ledModule.PointTableData.Length < 1)
                {
                    return false;
                }

                int[] linesdsSeq = new int[linesds.Length];
                // 偏移
                int lineBias = ModuleHelper.GetLineBias(scanlines, logicalScanNum, true);
                int nCnt = 0;
                for (int i = 0; i < linesds.Length; ++i)
                {
                    for (int j = 0; j < logicalScanNum; ++j)
                    {
                        if (linesds[i] == scanlines[j])
                        {
                            /* 只计算扫描线与固件中模组扫描线差距*/
                            if (i == 0)
                            {
                                linesdsSeq[nCnt++] = 0;
                            }
                            else
                            {
                                linesdsSeq[nCnt++] = j - lineBias;
                            }
                            break;
                        }
                    }
                }
                // Same spreading as the other table branches: the first scan keeps the point and
                // later scans are offset along Y or X by data direction.
                nthPointPerScanList = new List<Point>();
                nthPointPerScanList.Add(firstScanNthPoint);
                for (int i = 1; i < logicalScanNum; ++i)
                {
                    Point p = new Point();
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + linesdsSeq[i]);
                    }
                    else
                    {
                        p = new Point(firstScanNthPoint.X + linesdsSeq[i], firstScanNthPoint.Y);
                    }
                    nthPointPerScanList.Add(p);
                }
            }
            else
            {
                // More than 16 scans without the flag: the same one-line stepping as the other
                // routines.
                nthPointPerScanList = new List<Point>();
                if (ModuleHelper.GetScanSequenceType(ledModule.ScanABCDCode) == ModuleScanSequenceType.Parallel)
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y - i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X - i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
                else
                {
                    if (ledModule.DataDirectType == ModuleDataDirectionType.Left2Right)
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X, firstScanNthPoint.Y + i);
                            nthPointPerScanList.Add(p);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < realScanNum; ++i)
                        {
                            Point p = new Point(firstScanNthPoint.X + i, firstScanNthPoint.Y);
                            nthPointPerScanList.Add(p);
                        }
                    }
                }
            }
            return true;
        }

        //更新异形点信息
        private static void updateIrregularPointInfoArray(LEDModuleObject moduleProperty,
            byte[] bDataGroupArr, List<List<Point>> scanPointsList)
        {
            // Missing inputs leave the records as placeholders.
            if (moduleProperty == null || bDataGroupArr == null || scanPointsList == null)
            {
                return;
            }

            // Uses no more scans than there are per-scan lists, so an empty distribution writes
            // nothing.
            int nScanNum = (int)moduleProperty.ScanType;
            if (scanPointsList.Count < nScanNum)
            {
                nScanNum = scanPointsList.Count;
            }
            for (int k = 0; k < bDataGroupArr.Length; k++)
            {
                // Shift of this data group's start from the first group, added to every coordinate
                // of the groups after the first.
                int nStartPosDiff = getStartPositionOfDataGroupDiff(moduleProperty, bDataGroupArr[k]);
                for (int i = 0; i < nScanNum; i++)
                {
                    List<Point> pointsPerScan = scanPointsList[i];
                    int ptCnt = 0;
                    int j = 0;

                    // 增加组带驱动的点数的范围约束，防止数组溢出。
                    for (int m = 0; m < moduleProperty.TotalPointInTable; ++m, j += 2)
                    {
                        // 该点为虚拟点
                        Point p = new Point();
                        // j moves two bytes per table position m. A virtual point uses up a
                        // position but not an entry in pointsPerScan, so ptCnt counts real points
                        // only, in the same order getDataGroupPointDirtributeRegular added them.
                        p.X = moduleProperty.PointTableData[j];
                        p.Y = moduleProperty.PointTableData[j + 1];

                        if (p.X == 255 && p.Y == 255)
                        {
                        }
                        else
                        {
                            // The lookup uses the sequence byte bDataGroupArr[k] as the group
                            // number, together with scan i and position m. Records were numbered
                            // 0..n-1 in setIrregularPointInfoArray.
                            IrregularModulePointInfo point = getPoint(moduleProperty.IrregularPointInfoArray, bDataGroupArr[k], i, m);

                            // With no matching record the point is skipped and ptCnt does not
                            // advance, so the next real point takes this list entry.
                            if (point == null)
                            {
                                continue;
                            }

                            point.X = pointsPerScan[ptCnt].X;
                            point.Y = pointsPerScan[ptCnt].Y;

                            //计算的X，Y值需加上偏移
                            if (k >= 1)
                            {
                                // The first group (k = 0) keeps raw coordinates. Later groups
                                // shift along Y for Left2Right data and along X otherwise. With
                                // StartPositionOfDataGroup {0,16} and sequence byte 1, the shift
                                // is 16, so (3,2) becomes (3,18).
                                if (moduleProperty.DataDirectType == ModuleDataDirectionType.Left2Right)
                                {
                                    point.Y += nStartPosDiff;
                                }
                                else
                                {
                                    point.X += nStartPosDiff;
                                }
                            }

                            // OriginalX/OriginalY store the shifted coordinates.
                            point.OriginalX = point.X;
                            point.OriginalY = point.Y;
                            ++ptCnt;
                        }
                    }
                }
            }
        }

        //获取前后数据组与第一个数据组的点的偏移数
        private static int getStartPositionOfDataGroupDiff(LEDModuleObject moduleProperty, int nIndex)
        {
            // Indexes StartPositionOfDataGroup by the group's sequence value. With starts
            // {0,8,16}, group 2 gives 16 - 0 = 16, and group 0 always gives 0.
            return moduleProperty.StartPositionOfDataGroup[nIndex] - moduleProperty.StartPositionOfDataGroup[0];
        }

        //寻找对应点组信息
        private static IrregularModulePointInfo getPoint(IrregularModulePointInfo[] irRegularPointInfoArr, int nDataGroup, int nScan, int nPointIndex)
        {
            // Linear search returning the first record with matching group, scan and position, or
            // null. It runs once per real point, so filling costs grow with the product of record
            // count and point count.
            foreach (IrregularModulePointInfo infoItem in irRegularPointInfoArr)
            {
                if (infoItem.DataGroup == nDataGroup
                    && infoItem.ScanNo == nScan && infoItem.Position == nPointIndex)
                {
                    return infoItem;
                }
            }
            return null;
        }
    }
}

/*
 * Lists program releases newest first, numbered upward from 1 by consecutive values, with Unknown
 * held at 0.
 */
namespace PribeDex.Tekla {
    public enum TeklaStructuresVersions {
        Unknown = 0,
        TS2022 = 1,
        TS2021,
        TS2020,
        TS2019i,
        TS2019,
        TS2018i,
        TS2018,
        TS2017i,
        TS2017,
        TS2016i,
        TS2016,
        TS211,
        TS210,
        TS201,
        TS200,
        TS191,
        TS190,
    }
}

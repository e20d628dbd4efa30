// The CFD656A's fixed values, read by the library through ChipManager.CallToJs.
function getBaseProp() {
    return { HighOrLowEffective: false };
}

// xBit data is valid at the low level.
function getXBitData() {
    return { xBitHighValidEn: 0 };
}

function getDefaultGain() {
    return { Red: 16, Green: 16, Blue: 16 };
}

function getGainStep() {
    return { Min: 0, Max: 31, Steps: [0, 8, 16, 24, 31] };
}

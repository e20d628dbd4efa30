// The MBS7264's fixed values, read by the library through ChipManager.CallToJs.
function getBaseProp() {
    return { HighOrLowEffective: true };
}

// xBit data is valid at the high level.
function getXBitData() {
    return { xBitHighValidEn: 1 };
}

function getDefaultGain() {
    return { Red: 40, Green: 32, Blue: 24 };
}

function getGainStep() {
    return { Min: 0, Max: 63, Steps: [0, 16, 32, 48, 63] };
}
